using UnityEngine;

/// <summary>
/// The network game's keep-alive: PingSingleton pings the server while a network game runs and
/// reports a silent opponent; loading progress goes to the other game.
/// </summary>
public static class Ping
{
    private static PingSender pingSender;

    public static float LoadingProgress { get; private set; }

    public static PingSender PingSingleton
    {
        get
        {
            if (pingSender == null)
            {
                var go = new GameObject("Ping");
                Object.DontDestroyOnLoad(go);
                pingSender = go.AddComponent<PingSender>();
            }
            return pingSender;
        }
    }

    public static void SetLoadingProgress(float progress)
    {
        LoadingProgress = progress;
        if (The.Players != null && The.Players.Local != null)
        {
            The.Players.Local.LoadingProgress = progress;
        }
        if (Session.GameType == GameType.Network && The.Multiplayer != null && Network.peerType != NetworkPeerType.Disconnected)
        {
            The.Multiplayer.SendLoadingProgress(progress);
        }
    }

    public static void StopSendRequests()
    {
        if (pingSender != null) pingSender.Stop();
    }
}
