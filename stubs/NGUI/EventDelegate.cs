// Stand-in for NGUI's EventDelegate (NGUI 3.x UI toolkit, not available here): a list entry that calls a callback.
// As in NGUI, a method of a MonoBehaviour is kept as target and method name, so a copied prefab calls its own copy;
// other callbacks are not copied.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot;
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[NonSerialized] Callback mCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call == null ? null : call.Target as MonoBehaviour;
		if (mTarget != null) mMethodName = call.Method.Name;
	}

	public bool Execute()
	{
		if (mCallback == null && mTarget != null)
			mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mTarget.GetType().GetMethod(mMethodName,
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null));
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// <summary>Runs every delegate of the list; one-shot delegates are removed after they ran.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				// The callback may have changed the list.
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		return Set(list, callback, false);
	}

	/// <summary>Replaces the list's contents with this one callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		list.Clear();
		return Add(list, callback, oneShot);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}
}
