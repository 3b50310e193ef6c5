/*
 * Runs a loop that starts with StartSendRequiests, sends a ping, waits Interval and then checks
 * for a lost opponent; the server's reply stores its silence count. CheckTimeout reports loss once
 * the connection has been down longer than TimeoutSeconds in real time, or the server silence
 * exceeds it. It then stops the loop and calls the callback with the first network-controlled
 * player.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Pings the server every few seconds during a network game. The opponent has timed out when the
/// network connection is gone or the server has not heard from it (PingResponse.sl seconds) for too long.
/// </summary>
public class PingSender : MonoBehaviour
{
    public float Interval = 2f;
    public int TimeoutSeconds = 20;

    private Action<PlayerClass> onTimeout;
    /// <summary>
    /// -1 means connected; otherwise it holds the real time when the disconnect was first seen.
    /// </summary>
    private float disconnectedSince = -1f;
    private int serverSilence;

    public void StartSendRequiests(Action<PlayerClass> onPlayerTimeout)
    {
        // Stopping first keeps a restart from leaving two loops running.
        Stop();
        onTimeout = onPlayerTimeout;
        disconnectedSince = -1f;
        serverSilence = 0;
        StartCoroutine(SendRequests());
    }

    public void Stop()
    {
        StopAllCoroutines();
        onTimeout = null;
    }

    private IEnumerator SendRequests()
    {
        while (onTimeout != null)
        {
            if (Session.IntegrationService != null)
            {
                Session.IntegrationService.SendPing(p => serverSilence = p.sl);
            }
            yield return new WaitForSeconds(Interval);
            CheckTimeout();
        }
    }

    private void CheckTimeout()
    {
        if (The.Players == null || onTimeout == null) return;
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            if (disconnectedSince < 0) disconnectedSince = Time.realtimeSinceStartup;
        }
        else
        {
            disconnectedSince = -1f;
        }
        bool lost = (disconnectedSince >= 0 && Time.realtimeSinceStartup - disconnectedSince > TimeoutSeconds) || serverSilence > TimeoutSeconds;
        if (!lost) return;
        foreach (var player in The.Players.players.Values)
        {
            if (player.Control == PlayerControl.Network)
            {
                // The callback is copied because Stop clears it, so it fires once. With no network
                // player, nothing is reported and the loop keeps checking.
                var callback = onTimeout;
                Stop();
                callback(player);
                return;
            }
        }
    }
}
