using UnityEngine;

/// <summary>
/// The network game session's messages between the two games: readiness and loading progress.
/// It lives next to the IntegrationService (DontDestroyOnLoad) and is The.Multiplayer.
/// </summary>
[RequireComponent(typeof(NetworkView))]
public class Multiplayer : MonoBehaviour
{
    public MultiplayerState State;

    void Awake()
    {
        The.Multiplayer = this;
    }

    /// <summary>
    /// The client tells the server that its scene is loaded.
    /// </summary>
    public void SendClientReady()
    {
        networkView.RPC("ClientReadyRPC", RPCMode.Server, Network.player);
    }

    public void SendLoadingProgress(float progress)
    {
        networkView.RPC("LoadingProgressRPC", RPCMode.Others, Network.player, progress);
    }

    [RPC]
    void ClientReadyRPC(NetworkPlayer player)
    {
        if (The.Players == null || The.networkLogic == null) return;
        var playerClass = The.Players.GetPlayer(player);
        if (playerClass != null)
        {
            playerClass.Ready = true;
            The.networkLogic.CheckReady();
        }
    }

    [RPC]
    void LoadingProgressRPC(NetworkPlayer player, float progress)
    {
        if (The.Players == null) return;
        var playerClass = The.Players.GetPlayer(player);
        if (playerClass != null) playerClass.LoadingProgress = progress;
    }
}
