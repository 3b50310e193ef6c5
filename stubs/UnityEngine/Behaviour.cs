// Stand-in for UnityEngine.Behaviour (Unity engine, not available here): a component that can be enabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		// Toggling calls OnEnable/OnDisable when the object is active.
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				if (owner != null && this is MonoBehaviour)
					EngineHost.Sync((MonoBehaviour)this);
			}
		}
	}
}
