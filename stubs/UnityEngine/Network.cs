// Stand-in for Unity 4's legacy networking: Network, NetworkPeerType, NetworkDisconnection,
// NetworkConnectionError, RPCMode, NetworkPlayer, NetworkViewID and the [RPC] attribute (Unity
// engine, not available here). Two games join over TCP on this machine (NetworkTransport.cs): the
// server is player 0, its client player 1. Incoming RPCs, instantiations, destructions and the
// connection messages (OnServerInitialized, OnPlayerConnected, OnConnectedToServer,
// OnFailedToConnect, OnPlayerDisconnected, OnDisconnectedFromServer) are handled at the start of
// each frame (what one frame of the other game sent, all in the same frame), and while connected
// a frame takes at least its time step of real time, as in Unity.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }

	public enum NetworkConnectionError { NoError = 0, CreateSocketOrThreadFailure = -2, AlreadyConnectedToAnotherServer = -1, ConnectionFailed = 15 }

	public enum RPCMode { Server, Others, All, AllBuffered }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}

	public struct NetworkPlayer
	{
		internal int index;

		internal NetworkPlayer(int index) { this.index = index; }

		// Both games are on this machine.
		public string ipAddress { get { return "127.0.0.1"; } }

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object other) { return other is NetworkPlayer && ((NetworkPlayer)other).index == index; }
		public override int GetHashCode() { return index; }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal int id;

		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }

		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.id != b.id; }
		public override bool Equals(object other) { return other is NetworkViewID && ((NetworkViewID)other).id == id; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return "AllocatedID: " + id; }
	}

	public static class Network
	{
		static int s_LastViewID;
		static int s_PlayerIndex;
		static readonly Stopwatch s_Clock = new Stopwatch();
		static float s_ClockStart;

		public static NetworkPeerType peerType { get; private set; }

		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }

		public static NetworkPlayer player { get { return new NetworkPlayer(s_PlayerIndex); } }

		/// <summary>The peers connected: the clients on the server, the server on a client.</summary>
		public static NetworkPlayer[] connections { get { return NetworkTransport.Peers().Select(i => new NetworkPlayer(i)).ToArray(); } }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peerType != NetworkPeerType.Disconnected)
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			if (!NetworkTransport.Listen(listenPort))
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			s_PlayerIndex = 0;
			peerType = NetworkPeerType.Server;
			StartClock();
			EngineHost.BroadcastAll("OnServerInitialized", null, false);
			return NetworkConnectionError.NoError;
		}

		/// <summary>Connecting goes on in the background; OnConnectedToServer or OnFailedToConnect tells how it went.</summary>
		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			if (peerType != NetworkPeerType.Disconnected)
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			peerType = NetworkPeerType.Connecting;
			NetworkTransport.Connect(IP, remotePort);
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			NetworkPeerType was = peerType;
			Close(true);
			if (was == NetworkPeerType.Server || was == NetworkPeerType.Client)
				EngineHost.BroadcastAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true);
		}

		/// <summary>A blank engine has no connection (EngineHost.Reset).</summary>
		internal static void Reset()
		{
			Close(false);
			s_PlayerIndex = 0;
		}

		static void Close(bool bye)
		{
			NetworkTransport.Close(bye);
			peerType = NetworkPeerType.Disconnected;
			s_Clock.Reset();
		}

		/// <summary>IDs are drawn from a range of the allocating player's own, so peers never clash.</summary>
		public static NetworkViewID AllocateViewID()
		{
			NetworkViewID id;
			id.id = (s_PlayerIndex + 1) * 1000000 + ++s_LastViewID;
			return id;
		}

		/// <summary>Destroys the object here and its copies on the peers.</summary>
		public static void Destroy(GameObject gameObject)
		{
			NetworkView view = gameObject.GetComponent<NetworkView>();
			if (view != null && IsConnected())
				NetworkTransport.SendDestroy(view.Key);
			Object.Destroy(gameObject);
		}

		// Buffered RPCs are not kept: a game of two has no late joiners.
		public static void RemoveRPCs(NetworkPlayer playerToRemove) { }

		// The one place every RPC goes through: the sender's own copy is called when the mode
		// includes this machine, the peers' copies through the connection.
		internal static void SendRPC(NetworkView view, string name, RPCMode mode, object[] args)
		{
			bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && peerType == NetworkPeerType.Server);
			bool remote = IsConnected() && (mode != RPCMode.Server || peerType == NetworkPeerType.Client);
			if (remote)
				NetworkTransport.SendRPC(view.Key, name, args);
			if (local)
				Invoke(view, name, args);
		}

		static bool IsConnected()
		{
			return (peerType == NetworkPeerType.Server || peerType == NetworkPeerType.Client) && NetworkTransport.Peers().Any();
		}

		static void StartClock()
		{
			s_Clock.Restart();
			s_ClockStart = Time.realtimeSinceStartup;
		}

		/// <summary>Called by the frame loop: handles what came in, then keeps the frame to real time while connected.</summary>
		internal static void Poll()
		{
			NetworkTransport.Message message;
			while (NetworkTransport.Receive(out message))
				Handle(message);
			if (peerType != NetworkPeerType.Disconnected && s_Clock.IsRunning)
			{
				double ahead = Time.realtimeSinceStartup - s_ClockStart - s_Clock.Elapsed.TotalSeconds;
				if (ahead > 0)
					System.Threading.Thread.Sleep((int)Math.Ceiling(ahead * 1000));
			}
		}

		static void Handle(NetworkTransport.Message message)
		{
			switch (message.kind)
			{
				case NetworkTransport.Kind.Connected:
					// On the server a client came in; on a client the server gave it its player number.
					if (peerType == NetworkPeerType.Server)
						EngineHost.BroadcastAll("OnPlayerConnected", new NetworkPlayer(message.player), true);
					else if (peerType == NetworkPeerType.Connecting)
					{
						s_PlayerIndex = message.player;
						peerType = NetworkPeerType.Client;
						StartClock();
						EngineHost.BroadcastAll("OnConnectedToServer", null, false);
					}
					break;
				case NetworkTransport.Kind.Failed:
					peerType = NetworkPeerType.Disconnected;
					EngineHost.BroadcastAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed, true);
					break;
				case NetworkTransport.Kind.Closed:
					if (peerType == NetworkPeerType.Server)
						EngineHost.BroadcastAll("OnPlayerDisconnected", new NetworkPlayer(message.player), true);
					else if (peerType == NetworkPeerType.Client)
					{
						Close(false);
						EngineHost.BroadcastAll("OnDisconnectedFromServer", message.bye ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection, true);
					}
					break;
				case NetworkTransport.Kind.RPC:
					NetworkView view = NetworkView.FindByKey(message.view);
					if (view != null)
						Invoke(view, message.name, message.args);
					break;
				case NetworkTransport.Kind.Destroy:
					NetworkView doomed = NetworkView.FindByKey(message.view);
					if (doomed != null)
						Object.Destroy(doomed.gameObject);
					break;
			}
		}

		// Calls the [RPC] method of that name on each script of the view's object.
		internal static void Invoke(NetworkView view, string name, object[] args)
		{
			bool found = false;
			foreach (MonoBehaviour script in view.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null || !method.IsDefined(typeof(RPC), true))
					continue;
				ParameterInfo[] parameters = method.GetParameters();
				object[] values = new object[parameters.Length];
				for (int i = 0; i < values.Length; i++)
					values[i] = i < args.Length ? args[i] : parameters[i].DefaultValue;
				method.Invoke(script, values);
				found = true;
			}
			if (!found)
				Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + view.gameObject.name + "'");
		}
	}
}
