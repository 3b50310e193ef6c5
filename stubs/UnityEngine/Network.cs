// Stand-in for Unity 4's legacy networking: Network, NetworkPeerType, NetworkDisconnection, RPCMode,
// NetworkPlayer, NetworkViewID and the [RPC] attribute (Unity engine, not available here). No peer
// is connected yet, so RPCs reach only the copies on this machine that Unity would call here.
using System;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }

	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}

	public struct NetworkPlayer
	{
		internal int index;

		internal NetworkPlayer(int index) { this.index = index; }

		// Servers are on this machine.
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

		public static NetworkPeerType peerType { get; private set; }

		public static NetworkPlayer player { get { return new NetworkPlayer(0); } }

		public static NetworkViewID AllocateViewID()
		{
			NetworkViewID id;
			id.id = ++s_LastViewID;
			return id;
		}

		public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }

		// Buffered RPCs would be kept for peers joining later; none are kept without peers.
		public static void RemoveRPCs(NetworkPlayer playerToRemove) { }

		public static void Disconnect() { peerType = NetworkPeerType.Disconnected; }

		// The one place every RPC goes through: the sender's own copy is called when the mode
		// includes this machine; copies on peers would be reached from here.
		internal static void SendRPC(NetworkView view, string name, RPCMode mode, object[] args)
		{
			bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && peerType == NetworkPeerType.Server);
			if (local)
				Invoke(view, name, args);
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
