/*
 * Abstract Script whose subclasses handle registration as game server or connected client,
 * cancellation, and the end of a multiplayer game.
 */
using UnityEngine;

public abstract class MultiplayerCallback : Script
{
    public abstract void OnRegisterGameServerMode(string gameId);

    public abstract void OnRegisterConnectedClientMode(string gameId);

    public abstract void OnMultiplayerCancel();

    public abstract void OnMultiplayerEnded();
}
