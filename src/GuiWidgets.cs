using System;
using UnityEngine;

/// <summary>
/// Finds or creates the NGUI child widgets that popups and panels fill in, so a prefab that
/// carries only the component still shows its texts and buttons. Each widget is a child named by
/// its role; a button is clickable by that name.
/// </summary>
internal static class GuiWidgets
{
	internal static T Child<T>(Transform parent, string name) where T : Component
	{
		Transform child = parent.FindChild(name);
		if (child == null)
		{
			T created = NGUITools.AddChild<T>(parent.gameObject);
			created.gameObject.name = name;
			return created;
		}
		T component = child.GetComponent<T>();
		return component != null ? component : child.gameObject.AddComponent<T>();
	}

	internal static UILabel Label(Transform parent, string name, string text)
	{
		UILabel label = Child<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	internal static UISprite Sprite(Transform parent, string name, string spriteName)
	{
		UISprite sprite = Child<UISprite>(parent, name);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// A button is a child with a BoxCollider, a UIButton and a "Label" child holding its caption.
	/// A later call replaces the click action.
	/// </summary>
	internal static GameObject Button(Transform parent, string name, string caption, Action onClick)
	{
		GameObject go = Child<UIButton>(parent, name).gameObject;
		if (go.GetComponent<BoxCollider>() == null)
		{
			go.AddComponent<BoxCollider>().size = new Vector3(200, 40, 1);
		}
		Label(go.transform, "Label", caption);
		UIEventListener.Get(go).onClick = clicked => {
			if (onClick != null)
				onClick();
		};
		return go;
	}

	internal static void Show(Transform parent, string name, bool visible)
	{
		Transform child = parent.FindChild(name);
		if (child != null)
			NGUITools.SetActive(child.gameObject, visible);
	}
}
