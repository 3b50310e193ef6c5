/*
 * Mutable record of one multiplayer game. Its type and callback are set at construction; the game
 * id, state, queue size, token and opponent are public fields left for other code to set.
 */
using UnityEngine;

public class MultiplayerState
{
    public MultiplayerState(MultiplayerGameType type, MultiplayerCallback multiplayerCallback)
    {
        GameType = type;
        this.multiplayerCallback = multiplayerCallback;
    }

    public MultiplayerGameType GameType;

    public readonly MultiplayerCallback multiplayerCallback;

    public string gameId;

    public GameState gameState;

    public long queueSize;

    public string playerToken;

    public FriendInfo opponentInfo;
}
