// Stand-in for NGUI's NGUITools (NGUI 3.x UI toolkit, not available here): child creation,
// activation and destruction helpers. GetBaseCamera is a settable delegate in this game's NGUI.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
	public static Func<Camera> GetBaseCamera = () => Camera.main;

	/// <summary>A new empty object under parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(go, parent);
		return go;
	}

	/// <summary>A copy of prefab under parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Attach(go, parent);
		return go;
	}

	/// <summary>A new object under parent carrying a T, named after T (without NGUI's "UI" prefix).</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		string name = typeof(T).Name;
		go.name = name.StartsWith("UI") ? name.Substring(2) : name;
		return go.AddComponent<T>();
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>
	/// Activating also activates the children when none of them is active; deactivating only turns
	/// the object itself off.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else SetActiveSelf(go, false);
	}

	static void Activate(Transform t)
	{
		SetActiveSelf(t.gameObject, true);
		for (int i = 0; i < t.childCount; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf) return;
		}
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i));
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go.activeSelf != state) go.SetActive(state);
	}

	/// <summary>Destroys at the end of the frame; an object leaves its parent at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	// Outside the editor NGUI destroys through Object.Destroy here as well.
	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.Destroy(obj);
	}
}
