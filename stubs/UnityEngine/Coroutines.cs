// Stand-in for Unity's coroutines: YieldInstruction, WaitForSeconds, WaitForEndOfFrame and Coroutine (Unity
// engine, not available here). EngineHost's frame loop resumes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		// A coroutine that yielded this object waits while it is true (WWW: until the answer is in).
		internal virtual bool KeepWaiting { get { return false; } }
	}

	// Waits in scaled game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Resumes after OnGUI of the same frame.
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		object waitingOn;
		int yieldFrame;
		float resumeTime;
		bool atEndOfFrame;

		internal override bool KeepWaiting { get { return !done; } }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy || owner.gameObject.isAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			co.Step();
			return co;
		}

		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach (var co in running)
				if (match(co))
					co.done = true;
			running.RemoveAll(c => c.done);
		}

		// Resumes every coroutine whose wait is over: the end-of-frame ones after OnGUI, the others after Update.
		internal static void RunDue(bool endOfFrame)
		{
			foreach (var co in running.ToArray())
				if (!co.done && co.atEndOfFrame == endOfFrame && co.Due())
					co.Step();
			running.RemoveAll(c => c.done);
		}

		bool Due()
		{
			if (atEndOfFrame)
				return Time.frameCount >= yieldFrame;
			if (Time.frameCount <= yieldFrame)
				return false;
			if (waitingOn is WaitForSeconds)
				return Time.time >= resumeTime - Time.Tolerance;
			var instruction = waitingOn as YieldInstruction;
			return instruction == null || !instruction.KeepWaiting;
		}

		void Step()
		{
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e, owner);
				done = true;
				return;
			}
			waitingOn = routine.Current;
			// Between frames, frameCount already names the coming frame, where a yield null resumes.
			yieldFrame = EngineHost.inFrame ? Time.frameCount : Time.frameCount - 1;
			atEndOfFrame = waitingOn is WaitForEndOfFrame;
			if (atEndOfFrame && (EngineHost.afterGUI || !EngineHost.inFrame))
				yieldFrame++;
			if (waitingOn is WaitForSeconds)
				resumeTime = Time.time + ((WaitForSeconds)waitingOn).seconds;
			else if (waitingOn is IEnumerator)
				waitingOn = Start(owner, (IEnumerator)waitingOn, null);
		}
	}
}
