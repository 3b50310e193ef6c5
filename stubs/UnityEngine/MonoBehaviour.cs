// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available here): the game's scripts. Messages
// (Awake, Start, Update...) are found by reflection and called by EngineHost's frame loop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableCalled, started;

		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public bool IsInvoking() { return EngineHost.invokes.Exists(i => i.owner == this); }

		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == this && i.method == methodName); }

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

		public void StopCoroutine(IEnumerator routine) { Coroutine.StopWhere(c => c.owner == this && c.routine == routine); }

		public void StopCoroutine(Coroutine routine) { Coroutine.StopWhere(c => c == routine); }

		public void StopAllCoroutines() { Coroutine.StopWhere(c => c.owner == this); }
	}
}
