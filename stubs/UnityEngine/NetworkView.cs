// Stand-in for UnityEngine.NetworkView (Unity engine, legacy networking, not available here).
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
	}
}
