// Stand-in for the transport under Unity 4's legacy networking (Unity engine, not available here):
// TCP on this machine. The server numbers its clients from 1; each connection has a reader thread
// that queues what arrives for Network.Poll on the main thread. As in Unity, the RPCs and
// destructions one frame sends are handled together: each frame's messages end with a FrameEnd
// mark, and the reader queues them all at once when it comes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
	internal static class NetworkTransport
	{
		internal enum Kind : byte { Connected, Failed, Closed, RPC, Destroy, Bye, FrameEnd }

		internal class Message
		{
			public Kind kind;
			public int player;
			public bool bye;
			public string view, name;
			public object[] args;
		}

		class Peer
		{
			public int player;
			public TcpClient client;
			public BinaryWriter writer;
			public bool bye;
			public bool sent;
		}

		static TcpListener s_Listener;
		static readonly List<Peer> s_Peers = new List<Peer>();
		static ConcurrentQueue<Message> s_Queue = new ConcurrentQueue<Message>();
		static int s_NextPlayer;

		internal static IEnumerable<int> Peers()
		{
			lock (s_Peers)
				return s_Peers.Select(p => p.player).ToList();
		}

		internal static bool Receive(out Message message)
		{
			var queue = s_Queue;
			lock (queue)
				return queue.TryDequeue(out message);
		}

		/// <summary>Marks the end of what this frame sent, on each connection that was sent something (EngineHost.Frame).</summary>
		internal static void EndFrame()
		{
			List<Peer> peers;
			lock (s_Peers)
				peers = s_Peers.Where(p => p.sent).ToList();
			foreach (var peer in peers)
			{
				peer.sent = false;
				Write(peer, w => w.Write((byte)Kind.FrameEnd));
			}
		}

		internal static bool Listen(int port)
		{
			try
			{
				s_Listener = new TcpListener(IPAddress.Loopback, port);
				s_Listener.Start();
			}
			catch (SocketException)
			{
				s_Listener = null;
				return false;
			}
			s_NextPlayer = 1;
			TcpListener listener = s_Listener;
			var queue = s_Queue;
			new Thread(() => {
				try
				{
					while (true)
					{
						TcpClient client = listener.AcceptTcpClient();
						var peer = Add(client, s_NextPlayer++);
						// The first message tells the client its player number.
						Write(peer, w => { w.Write((byte)Kind.Connected); w.Write(peer.player); });
						queue.Enqueue(new Message { kind = Kind.Connected, player = peer.player });
						Read(peer, queue);
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			return true;
		}

		internal static void Connect(string ip, int port)
		{
			var queue = s_Queue;
			new Thread(() => {
				TcpClient client = new TcpClient();
				try
				{
					client.Connect(ip, port);
				}
				catch (SocketException)
				{
					queue.Enqueue(new Message { kind = Kind.Failed });
					return;
				}
				Read(Add(client, 0), queue);
			}) { IsBackground = true }.Start();
		}

		static Peer Add(TcpClient client, int player)
		{
			client.NoDelay = true;
			var peer = new Peer { player = player, client = client, writer = new BinaryWriter(client.GetStream()) };
			lock (s_Peers)
				s_Peers.Add(peer);
			return peer;
		}

		static void Read(Peer peer, ConcurrentQueue<Message> queue)
		{
			new Thread(() => {
				var reader = new BinaryReader(peer.client.GetStream());
				var frame = new List<Message>();
				Action flush = () => {
					lock (queue)
						frame.ForEach(queue.Enqueue);
					frame.Clear();
				};
				try
				{
					while (true)
					{
						var message = new Message { kind = (Kind)reader.ReadByte(), player = peer.player };
						switch (message.kind)
						{
							case Kind.Connected: message.player = reader.ReadInt32(); break;
							case Kind.Bye: peer.bye = true; flush(); continue;
							case Kind.FrameEnd: flush(); continue;
							case Kind.Destroy: message.view = reader.ReadString(); frame.Add(message); continue;
							case Kind.RPC:
								message.view = reader.ReadString();
								message.name = reader.ReadString();
								message.args = new object[reader.ReadByte()];
								for (int i = 0; i < message.args.Length; i++)
									message.args[i] = ReadValue(reader);
								frame.Add(message);
								continue;
						}
						queue.Enqueue(message);
					}
				}
				catch (Exception) { }
				flush();
				bool known;
				lock (s_Peers)
					known = s_Peers.Remove(peer);
				if (known)
					queue.Enqueue(new Message { kind = Kind.Closed, player = peer.player, bye = peer.bye });
			}) { IsBackground = true }.Start();
		}

		/// <summary>Closes every connection (saying goodbye first if asked) and stops listening; what was queued is dropped.</summary>
		internal static void Close(bool sayBye)
		{
			List<Peer> peers;
			lock (s_Peers)
			{
				peers = s_Peers.ToList();
				s_Peers.Clear();
			}
			foreach (var peer in peers)
			{
				if (sayBye)
					Write(peer, w => w.Write((byte)Kind.Bye));
				peer.client.Close();
			}
			if (s_Listener != null)
				s_Listener.Stop();
			s_Listener = null;
			s_Queue = new ConcurrentQueue<Message>();
		}

		internal static void SendRPC(string view, string name, object[] args)
		{
			SendAll(w => {
				w.Write((byte)Kind.RPC);
				w.Write(view);
				w.Write(name);
				w.Write((byte)args.Length);
				foreach (object arg in args)
					WriteValue(w, arg);
			});
		}

		internal static void SendDestroy(string view)
		{
			SendAll(w => { w.Write((byte)Kind.Destroy); w.Write(view); });
		}

		static void SendAll(Action<BinaryWriter> write)
		{
			List<Peer> peers;
			lock (s_Peers)
				peers = s_Peers.ToList();
			foreach (var peer in peers)
			{
				Write(peer, write);
				peer.sent = true;
			}
			// Sent between frames (by the host), it goes out as a frame of its own.
			if (!EngineHost.inFrame)
				EndFrame();
		}

		static void Write(Peer peer, Action<BinaryWriter> write)
		{
			try
			{
				lock (peer)
				{
					write(peer.writer);
					peer.writer.Flush();
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
				// The reader thread reports the lost connection.
			}
		}

		// The argument types RPCs carry: numbers, text, flags, players, view IDs, positions, rotations.
		static void WriteValue(BinaryWriter w, object value)
		{
			if (value is int) { w.Write('i'); w.Write((int)value); }
			else if (value is float) { w.Write('f'); w.Write((float)value); }
			else if (value is bool) { w.Write('b'); w.Write((bool)value); }
			else if (value is string) { w.Write('s'); w.Write((string)value); }
			else if (value is NetworkPlayer) { w.Write('p'); w.Write(((NetworkPlayer)value).index); }
			else if (value is NetworkViewID) { w.Write('v'); w.Write(((NetworkViewID)value).id); }
			else if (value is Vector3) { var v = (Vector3)value; w.Write('3'); w.Write(v.x); w.Write(v.y); w.Write(v.z); }
			else if (value is Quaternion) { var q = (Quaternion)value; w.Write('q'); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
			else if (value is Enum) { w.Write('i'); w.Write(Convert.ToInt32(value)); }
			else throw new ArgumentException("RPC argument of type " + (value == null ? "null" : value.GetType().Name) + " cannot be sent");
		}

		static object ReadValue(BinaryReader r)
		{
			switch (r.ReadChar())
			{
				case 'i': return r.ReadInt32();
				case 'f': return r.ReadSingle();
				case 'b': return r.ReadBoolean();
				case 's': return r.ReadString();
				case 'p': return new NetworkPlayer(r.ReadInt32());
				case 'v': return new NetworkViewID { id = r.ReadInt32() };
				case '3': return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
				case 'q': return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
				default: throw new IOException("unknown RPC argument");
			}
		}
	}
}
