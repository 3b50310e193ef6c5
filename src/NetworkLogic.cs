/*
 * Runs two-player network matches using Unity's legacy Network and RPC API. Start builds two-way
 * prefab id tables, and NetworkInstantiate sends a prefab id with an allocated view ID so peers
 * spawn the same object. The start handshake goes from TryStartGame to CheckReady on the server to
 * ServerStarted, which RPCs OnGameStart to every peer. OnGameStart sends hero data and then sends
 * resources every 5 seconds. Disconnects, timeouts, quitting and loss reports end in RemoveNetwork
 * or Session.FinishLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkLogic : Script 
{
    /// <summary>
    /// Separates id ranges: library prefabs use their index, buildings use 1000+kind (kind 3 gives
    /// 1003), monsters use 2000+kind. Indices or kinds reaching 1000 would overlap the next range.
    /// </summary>
    const int BuildingOffset = 1000;
    const int MonsterOffset = 2000;

    Dictionary<int, Transform> networkPrefabs = new Dictionary<int, Transform>();
    
    public NetworkPrefabs prefabLibrary;

    /// <summary>
    /// Read by the static NetworkInstantiate through The.networkLogic, so it must be filled before
    /// any networked spawn.
    /// </summary>
    internal Dictionary<Transform, int> prefabMap = new Dictionary<Transform, int>();

    internal GameLogic logic;
    bool checkedAllReady;

    void Start()
    {
        if (prefabLibrary != null)
        {
            for (int i = 0; i < prefabLibrary.prefabLibrary.Count; i++)
            {
                Transform prefab = prefabLibrary.prefabLibrary[i];
                // Add throws if the library lists the same prefab twice.
                prefabMap.Add(prefab, i);
                networkPrefabs.Add(i, prefab);
            }
        }
        if (The.gameLogic.prefabConfigList != null)
        {
            RegisterPrefabList(The.gameLogic.prefabConfigList.PrefabConfigs);
        }
        // Uses the indexer, so a later config with the same kind overwrites an earlier one. A 3D
        // monster sharing a kind with a 2D monster replaces it in networkPrefabs.
        RegisterPrefabList(The.gameLogic.prefabConfig);

        checkedAllReady = false;
        // Checked once at start in case every player is already ready.
        CheckReady();
    }

    void RegisterPrefabList(List<PrefabConfig> list)
    {
        foreach (PrefabConfig prefabConfig in list)
        {
            foreach (var building in prefabConfig.Buildings)
            {
                int id = BuildingOffset + (int)building.BuildingKind;
                prefabMap[building.transform] = id;
                networkPrefabs[id] = building.transform;
            }
            foreach (var monster in prefabConfig.Monsters)
            {
                int id = MonsterOffset + (int)monster.MonsterKind;
                prefabMap[monster.transform] = id;
                networkPrefabs[id] = monster.transform;
            }
            foreach (var monster in prefabConfig.Monsters3D)
            {
                int id = MonsterOffset + (int)monster.MonsterKind;
                prefabMap[monster.transform] = id;
                networkPrefabs[id] = monster.transform;
            }
        }
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        if (Session.GameType == GameType.Network && !The.gameLogic.GameEnded)
        {
            PeerDisconnected();
        }
    }

    void OnPlayerDisconnected(NetworkPlayer player)
    {
        if (Session.GameType == GameType.Network && !The.gameLogic.GameEnded)
        {
            PeerDisconnected();
        }
    }

    void PeerDisconnected()
    {
        The.ui.messages.Add(Localization.Get("PeerDisconnected"), MessageKind.SubCentred, string.Empty, 5f);
        Disconnected();
    }

    void Disconnected()
    {
        // RemoveNetwork switches GameType away from Network first, so disconnect callbacks that
        // fire afterwards fail their GameType check and do nothing.
        RemoveNetwork();
        if (!The.gameLogic.GameEnded)
        {
            Session.FinishLevel(FinishState.Disconnected, false, null);
        }
    }

    void LoadMultiplayerScene()
    {
        Session.LoadScene("Multiplayer");
    }

    public void TryStartGame()
    {
        StartCoroutine(WaitingForPlayers());
        // A client only tells the server it is ready. The server marks itself ready and checks
        // directly.
        if (IsClient())
        {
            The.Multiplayer.SendClientReady();
        }
        else
        {
            The.Players.Local.Ready = true;
            CheckReady();
        }
    }

    IEnumerator WaitingForPlayers()
    {
        while (!The.gameLogic.GameStarted)
        {
            // Shows the remote player's loading progress as a percentage, refreshed every frame
            // until the game starts.
            float progressForPlayer = The.Players.RemotePlayer.LoadingProgress*100f;
            The.ui.messages.Add(string.Format(Localization.Get("WaitingSecondPlayerToConnect"), progressForPlayer),
                                MessageKind.SubCentred, "WaitingForPlayers");
            yield return null;
        }
    }

    public void CheckReady()
    {
        bool ready = true;

        foreach (KeyValuePair<Player, PlayerClass> player in The.Players.players)
        {
            if (!player.Value.Ready)
            {
                ready = false;
                break;
            }
        }

        // Only the server acts, and checkedAllReady makes ServerStarted run once no matter how
        // often CheckReady is called.
        if (IsServer() && !checkedAllReady && ready == true)
        {
            checkedAllReady = true;
            ServerStarted();
        }
    }

    void ServerStarted()
    {
        foreach (Node node in The.Graph.nodes)
        {
            node.SyncronizeId();
        }
        // The RPC reaches only the other peers, so the server also calls OnGameStart itself.
        networkView.RPC("OnGameStart", RPCMode.Others);
        OnGameStart();
    }

    [RPC]
    void OnGameStart()
    {
        logic.StartGame();

        if (GameLogic.UseCampaignProgress)
        {
            SendHeroLevel();
        }

        StartCoroutine(SendResourcesCoroutine());
    }

    /// <summary>
    /// The first send happens 5 seconds after start, and sends continue until GameEnded.
    /// </summary>
    IEnumerator SendResourcesCoroutine()
    {
        while (!The.gameLogic.GameEnded)
        {
            yield return new WaitForSeconds(5f);
            SendPlayerCollectedResources();
        }
    }

    /// <summary>
    /// Sends the level, then each skill, then each working artifact. Every RPC carries the local
    /// NetworkPlayer so the receiver updates the matching PlayerClass.
    /// </summary>
    void SendHeroLevel()
    {
        networkView.RPC("ReceiveHeroLevelRPC", RPCMode.Others,
                        The.Players.Local.NetworkPlayer,
                        The.Players.Local.sessionPlayer.CurrentHeroLevel);

        foreach (KeyValuePair<SkillKind, pint> skillLevel in The.Players.Local.sessionPlayer.CurrentHeroSkillLevel)
        {
            networkView.RPC("ReceiveHeroSkillRPC", RPCMode.Others, The.Players.Local.NetworkPlayer, (int) skillLevel.Key,
                            skillLevel.Value.GetValue());
        }

        foreach (Artifact artifact in The.Players.Local.sessionPlayer.GetWorkingArtifacts())
        {
            networkView.RPC("ReceiveHeroArtifactRPC", RPCMode.Others, The.Players.Local.NetworkPlayer,
                            (int) artifact.ArtifactKind,
                            artifact.Level.GetValue());
        }
    }

    [RPC]
    void ReceiveHeroLevelRPC(NetworkPlayer player, int heroLevel)
    {
        Debug.Log("set remote hero level = " + heroLevel);
        The.Players.GetPlayer(player).sessionPlayer.SetCurrentHeroLevel(heroLevel);
    }

    [RPC]
    void ReceiveHeroSkillRPC(NetworkPlayer player, int skillKind, int skillLevel)
    {
        var kind = (SkillKind) skillKind;
        Debug.Log("set remote hero skill = " + kind + " " + skillLevel);
        The.Players.GetPlayer(player).sessionPlayer.SetCurrentHeroSkillLevel(kind, skillLevel);
    }

    [RPC]
    void ReceiveHeroArtifactRPC(NetworkPlayer player, int artfactKind, int artifactLevel)
    {
        var kind = (ArtifactKind) artfactKind;
        Debug.Log("set remote artifact = " + kind + " " + artifactLevel);
        PlayerClass playerClass = The.Players.GetPlayer(player);
        // Builds the artifact from kind and level, adds it, equips it in slot 0, and logs the
        // equip result.
        Artifact artifact = playerClass.sessionPlayer.CreateArtifact(kind, artifactLevel, null);
        playerClass.sessionPlayer.CollectArtifactRaw(artifact, true);
        Debug.Log(playerClass.sessionPlayer.EquipArtifact(artifact, 0));
    }

    public static bool IsNetworkGame()
    {
        return Session.GameType == GameType.Network;
    }

    public static bool IsClient()
    {
        return IsNetworkGame() && Network.peerType == NetworkPeerType.Client;
    }

    public static bool IsServer()
    {
        return IsNetworkGame() && Network.peerType == NetworkPeerType.Server;
    }

    public static Transform NetworkInstantiate(Transform transform)
    {
        return NetworkInstantiate(transform, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// In a network game, an unregistered prefab logs an error and returns null. Otherwise peers
    /// receive the prefab id and view ID, and the local copy gets the same id and group so all
    /// copies are linked. Outside a network game it is a plain Instantiate.
    /// </summary>
    public static Transform NetworkInstantiate(Transform transform, Vector3 position, Quaternion rotation)
    {
        if (IsNetworkGame())
        {
            NetworkViewID id = Network.AllocateViewID();
            int prefabIndex;
            if (!The.networkLogic.prefabMap.TryGetValue(transform, out prefabIndex))
            {
                Debug.LogError("Prefab not registered:" + transform.name);
                return null;
            }
            The.networkLogic.networkView.RPC("NetworkInstantiateRPC", RPCMode.Others, prefabIndex, id, position, rotation);
            var result = Instantiate(transform, position, rotation) as Transform;
            result.networkView.viewID = id;
            result.networkView.group = The.networkLogic.networkView.group;
            return result;
        }
        return Instantiate(transform, position, rotation) as Transform;
    }

    [RPC]
    void NetworkInstantiateRPC(int prefabId, NetworkViewID id, Vector3 position, Quaternion rotation)
    {
        Transform prefab;
        if (networkPrefabs.TryGetValue(prefabId, out prefab))
        {

            Transform transform = Instantiate(networkPrefabs[prefabId], position, rotation) as Transform;
            transform.networkView.viewID = id;
        }
        else
        {
            Debug.LogError("Cannot find Prefab ID " + prefabId);
        }
    }

    public static void NetworkDestroy(GameObject o)
    {
        if (IsNetworkGame())
        {
            Network.Destroy(o);
        }
        else
        {
            Destroy(o);
        }
    }

    public static void NetworkDestroy(GameObject o, float delay)
    {
        if (IsNetworkGame())
        {
            // The delay is done by waiting in a coroutine on the shared instance before calling
            // Network.Destroy.
            The.networkLogic.StartCoroutine(The.networkLogic.NetworkDestroyCoroutine(o, delay));
        }
        else
        {
            Destroy(o, delay);
        }
    }

    IEnumerator NetworkDestroyCoroutine(GameObject o, float delay)
    {
        yield return new WaitForSeconds(delay);
        Network.Destroy(o);
    }

    /// <summary>
    /// Sends the latest resource totals first, then asks the server to decide the winner.
    /// </summary>
    public void SetLoser(PlayerClass loser)
    {
        The.networkLogic.SendPlayerCollectedResources();
        networkView.RPC("SetLoserRPC", RPCMode.Server, loser.NetworkPlayer);
    }

    [RPC]
    public void SetLoserRPC(NetworkPlayer loser)
    {
        // Assumes exactly two network players: whichever one is not the loser wins.
        PlayerClass winner = loser == The.Players.Network1.NetworkPlayer ? 
            The.Players.Network2 : The.Players.Network1;
        The.networkLogic.SendPlayerCollectedResources();
        // Broadcast, then a local call; each peer turns the winner into Win or Lose relative to
        // its own local player.
        networkView.RPC("SetWinnerRPC", RPCMode.Others, winner.NetworkPlayer);
        SetWinnerRPC(winner.NetworkPlayer);
	}
	
	[RPC]
	public void SetWinnerRPC(NetworkPlayer winnerPlayer)
	{
		PlayerClass winner = The.Players.GetPlayer(winnerPlayer);
		// Ensures FinishLevel runs at most once per peer.
		if (!The.gameLogic.GameEnded)
		{
			Session.FinishLevel(winner == The.Players.Local ? FinishState.Win : FinishState.Lose, false, null);
		}
	}

    static void RemoveNetwork()
    {
        Session.GameType = GameType.AfterNetwork;
        // Clears buffered RPCs for every player before disconnecting and stopping ping requests.
        foreach (PlayerClass player in The.Players.players.Values)
        {
            Network.RemoveRPCs(player.NetworkPlayer);
        }
        Network.Disconnect();
        Ping.StopSendRequests();
    }

    public void OnQuit()
    {
        // Quitting counts as a loss for the local player, reported before the connection is torn
        // down.
        SetLoser(The.Players.Local);
        Session.IntegrationService.FinishMultiplayerGame(false);
        RemoveNetwork();
    }

    public void SendPlayerCollectedResources()
    {
        PlayerClass player = The.Players.Local;
        networkView.RPC("ReceiveCollectedResourcesRPC", RPCMode.Others, player.NetworkPlayer,
                        player.gameInfo.TotalResourcesGenerated[ResourceType.Wood],
                        player.gameInfo.TotalResourcesGenerated[ResourceType.Crystal]);
    }

    [RPC]
    void ReceiveCollectedResourcesRPC(NetworkPlayer player, int wood, int crystals)
    {
        PlayerClass playerClass = The.Players.GetPlayer(player);
        // Replaces the totals with a new set holding only wood and crystal.
        playerClass.gameInfo.TotalResourcesGenerated = new GameResources
                                                           {{ResourceType.Wood, wood}, {ResourceType.Crystal, crystals}};
    }

    public void OnPlayerTimeout(PlayerClass player)
    {
        The.ui.messages.Add(Localization.Get("PeerTimeout"), MessageKind.SubCentred, string.Empty, 5f);
        Disconnected();
    }
}
