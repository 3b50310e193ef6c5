using System;
using UnityEngine;

/// <summary>
/// The network game session's messages between the two games: readiness and loading progress.
/// It lives next to the IntegrationService (DontDestroyOnLoad) and is The.Multiplayer.
/// It also runs a duel: in the main menu a friend is challenged through the server, the server's
/// ping tells the friend (who accepts or denies) and the challenger (the answer). On an accept the
/// challenger opens the game server and starts the duel, the friend, told of the start, connects,
/// the server picks a duel map, and both games create their network players and load it.
/// </summary>
[RequireComponent(typeof(NetworkView))]
public class Multiplayer : MonoBehaviour
{
    /// <summary>Both games of a duel must speak the same protocol.</summary>
    const int Protocol = 1;

    private DuelInvite invite;
    private string challenged;
    private string handledCommand;
    private Race remoteRace;

    void Awake()
    {
        The.Multiplayer = this;
    }

    /// <summary>The port of the game server, from the PROGRAM_NETWORK_PORT setting.</summary>
    static int Port
    {
        get
        {
            string port = Environment.GetEnvironmentVariable("PROGRAM_NETWORK_PORT");
            return string.IsNullOrEmpty(port) ? 25000 : int.Parse(port);
        }
    }

    static Race LocalRace
    {
        get { return Session.sessionPlayer != null && Session.sessionPlayer.Race != Race.None ? Session.sessionPlayer.Race : MultiplayerSetup.DefaultRace; }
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

    /// <summary>
    /// A client ready before the server's scene is loaded is counted when the server checks.
    /// </summary>
    [RPC]
    void ClientReadyRPC(NetworkPlayer player)
    {
        if (The.Players == null) return;
        var playerClass = The.Players.GetPlayer(player);
        if (playerClass != null)
        {
            playerClass.Ready = true;
            if (The.networkLogic != null) The.networkLogic.CheckReady();
        }
    }

    [RPC]
    void LoadingProgressRPC(NetworkPlayer player, float progress)
    {
        if (The.Players == null) return;
        var playerClass = The.Players.GetPlayer(player);
        if (playerClass != null) playerClass.LoadingProgress = progress;
    }

    #region Duel

    public void Duel(FriendInfo friend)
    {
        Session.IntegrationService.Send(new DuelRequest(friend.uid, Protocol), request =>
        {
            var response = WWWRequestEncoder.DecodeResponse<DuelCreateResponse>(request);
            if (response != null && response.success)
                challenged = friend.name;
            else
                Session.ShowMessageBox(Localization.Get("DuelFailed"));
        });
    }

    /// <summary>
    /// Acts once on each duel state the ping brings: the friend is shown the invite, the
    /// challenger opens the game on an accept and is told of a denial.
    /// </summary>
    void Update()
    {
        if (!Session.IntegrationServiceExists() || Session.IntegrationService.LastDuelCommand == null) return;
        DuelCommand command = Session.IntegrationService.LastDuelCommand;
        string key = command.gameId + command.duelStatus;
        if (key == handledCommand) return;
        handledCommand = key;
        if (command.isHost && command.duelStatus == DuelStatus.Accepted)
        {
            challenged = null;
            Host();
        }
        else if (command.isHost && command.duelStatus == DuelStatus.Denied)
        {
            challenged = null;
            Session.IntegrationService.LastDuelCommand = null;
            Session.ShowMessageBox(Localization.Get("DuelDenied"));
        }
        else if (!command.isHost && command.duelStatus == DuelStatus.Invited)
        {
            Session.IntegrationService.Send(new DuelGetInvite(), request =>
            {
                invite = WWWRequestEncoder.DecodeResponse<DuelInvite>(request);
                if (invite != null && Session.IntegrationService.opponentInfo == null)
                    Session.IntegrationService.opponentInfo = new FriendInfo { uid = invite.uid, name = invite.nick, photo = invite.photo };
            });
        }
        else if (!command.isHost && command.duelStatus == DuelStatus.Started && Network.peerType == NetworkPeerType.Disconnected)
        {
            Network.Connect("127.0.0.1", Port);
        }
    }

    void Host()
    {
        if (Network.InitializeServer(1, Port, false) != NetworkConnectionError.NoError)
        {
            Session.IntegrationService.Send(new DuelCancel());
            Session.ShowMessageBox(Localization.Get("DuelFailed"));
            return;
        }
        Session.IntegrationService.Send(new DuelStart());
    }

    void Accept()
    {
        invite = null;
        Session.IntegrationService.Send(new DuelAccept(Protocol));
    }

    void Deny()
    {
        invite = null;
        Session.IntegrationService.LastDuelCommand = null;
        Session.IntegrationService.Send(new DuelDeny());
    }

    void OnFailedToConnect(NetworkConnectionError error)
    {
        Session.ShowMessageBox(Localization.Get("DuelFailed") + " " + error);
    }

    /// <summary>
    /// The friend has joined: the server picks the map of its race's duel set for both.
    /// </summary>
    void OnPlayerConnected(NetworkPlayer player)
    {
        if (Session.GameType == GameType.Network) return;
        string scene = MultiplayerSetup.GetRandomScene(LocalRace == Race.Nature ? MultiplayerKind.DuelNature : MultiplayerKind.DuelHuman);
        networkView.RPC("LoadMapRPC", RPCMode.Others, scene, (int)LocalRace);
        LoadMap(scene);
    }

    [RPC]
    void LoadMapRPC(string scene, int serverRace)
    {
        remoteRace = (Race)serverRace;
        networkView.RPC("RaceRPC", RPCMode.Server, (int)LocalRace);
        LoadMap(scene);
    }

    [RPC]
    void RaceRPC(int race)
    {
        remoteRace = (Race)race;
        if (The.Players != null) The.Players.RemotePlayer.SetNetworkRace(remoteRace);
    }

    void LoadMap(string scene)
    {
        FriendInfo me = Session.IntegrationService.GetMyInfo();
        Session.GameType = GameType.Network;
        The.CreateCustomPlayers();
        The.Players.CreateNetworkPlayers(LocalRace, me != null ? me.GetFullName() : "Player", Network.isServer);
        The.Players.Local.SetNetworkPlayer(Network.player);
        The.Players.RemotePlayer.SetNetworkPlayer(Network.connections[0]);
        if (remoteRace != Race.None) The.Players.RemotePlayer.SetNetworkRace(remoteRace);
        Session.CurrentLevel = new LevelConfig { Scene = scene };
        Session.LoadScene(scene);
    }

    /// <summary>
    /// In the main menu: the invite with Accept and Deny, the challenge waiting for its answer (with
    /// Cancel), or a Duel button for each friend.
    /// </summary>
    void OnGUI()
    {
        if (MainMenu.GetInstance() == null || !Session.IntegrationServiceExists() || Network.peerType != NetworkPeerType.Disconnected) return;
        if (invite != null)
        {
            GUILayout.Label(string.Format(Localization.Get("DuelInvite"), invite.nick));
            if (GUILayout.Button(Localization.Get("Accept"))) Accept();
            if (GUILayout.Button(Localization.Get("Deny"))) Deny();
        }
        else if (challenged != null)
        {
            GUILayout.Label(string.Format(Localization.Get("DuelWaiting"), challenged));
            if (GUILayout.Button(Localization.Get("Cancel")))
            {
                challenged = null;
                Session.IntegrationService.Send(new DuelCancel());
            }
        }
        else
        {
            foreach (FriendInfo friend in Session.IntegrationService.GetFriends())
                if (GUILayout.Button(Localization.Get("Duel") + " " + friend.name)) Duel(friend);
        }
    }

    #endregion
}
