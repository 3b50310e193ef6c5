// Stand-in for UnityEngine.NetworkView (Unity engine, legacy networking, not available here).
// A view made by Network.AllocateViewID is known to the peers by its ID; a view placed in the
// scene (ID unassigned) by its object's path in the scene, which both games build alike.
using System.Collections.Generic;

namespace UnityEngine
{
	public class NetworkView : Behaviour
	{
		static readonly Dictionary<NetworkViewID, NetworkView> s_Views = new Dictionary<NetworkViewID, NetworkView>();

		NetworkViewID m_ViewID;

		public int group;

		public NetworkViewID viewID
		{
			get { return m_ViewID; }
			set
			{
				s_Views.Remove(m_ViewID);
				m_ViewID = value;
				if (value != NetworkViewID.unassigned)
					s_Views[value] = this;
			}
		}

		public static NetworkView Find(NetworkViewID viewID)
		{
			NetworkView view;
			if (s_Views.TryGetValue(viewID, out view) && view != null)
				return view;
			Debug.LogError("View ID " + viewID + " not found during lookup. Strange behaviour may occur");
			return null;
		}

		public void RPC(string name, RPCMode mode, params object[] args) { Network.SendRPC(this, name, mode, args); }

		internal string Key
		{
			get
			{
				if (m_ViewID != NetworkViewID.unassigned)
					return "#" + m_ViewID.id;
				string path = gameObject.name;
				for (Transform t = transform.parent; t != null; t = t.parent)
					path = t.gameObject.name + "/" + path;
				return path;
			}
		}

		internal static NetworkView FindByKey(string key)
		{
			if (key.StartsWith("#"))
				return Find(new NetworkViewID { id = int.Parse(key.Substring(1)) });
			foreach (NetworkView view in Object.FindObjectsOfType<NetworkView>())
				if (view.m_ViewID == NetworkViewID.unassigned && view.Key == key)
					return view;
			Debug.LogError("View " + key + " not found during lookup. Strange behaviour may occur");
			return null;
		}
	}
}
