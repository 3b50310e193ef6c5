// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available here): the game's scripts. Messages
// (Awake, Start, Update...) are found by reflection and called by EngineHost's frame loop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableCalled, started;

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = EngineHost.Call(this, methodName, value, value != null) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Coroutine.StopWhere(c => c.owner == this && c.methodName == methodName); }

		public void StopAllCoroutines() { Coroutine.StopWhere(c => c.owner == this); }
	}
}
