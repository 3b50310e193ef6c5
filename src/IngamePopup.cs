using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every popup that GuiBase opens under the popup panel. StartAnimation shows it with a
/// short scale-in and counts it as shown; Close hides it, runs onClose once and destroys it, or
/// only hides it when it is persistent, so it can be opened again.
/// </summary>
public class IngamePopup : MonoBehaviour
{
	private static readonly List<IngamePopup> shownPopups = new List<IngamePopup>();

	public Action onClose;
	/// <summary>
	/// A persistent popup survives Close and is reused by the next StartAnimation.
	/// </summary>
	internal bool persistent;

	protected SessionPlayer currentPlayer
	{
		get { return Session.GetPlayer(); }
	}

	/// <summary>
	/// Destroyed popups drop out of the count on their own.
	/// </summary>
	public static bool PopupsShown()
	{
		shownPopups.RemoveAll(popup => popup == null);
		return shownPopups.Count > 0;
	}

	private void Awake()
	{
		ManualAwake();
	}

	private void Start()
	{
		ManualStart();
	}

	private void Update()
	{
		ManualUpdate();
	}

	protected virtual void OnDestroy()
	{
		shownPopups.Remove(this);
	}

	protected virtual void ManualAwake()
	{
	}

	protected virtual void ManualStart()
	{
	}

	protected virtual void ManualUpdate()
	{
	}

	protected virtual void AfterStartAnimation()
	{
	}

	/// <summary>
	/// Every popup gets a Close button. It grows from half to its own scale, so a scale the caller
	/// set is kept.
	/// </summary>
	public void StartAnimation()
	{
		NGUITools.SetActive(gameObject, true);
		if (!shownPopups.Contains(this))
			shownPopups.Add(this);
		GuiWidgets.Button(transform, "Close", Localization.Get("Close"), Close);
		Vector3 scale = transform.localScale;
		TweenScale tween = TweenScale.Begin(gameObject, 0.2f, scale);
		tween.from = scale * 0.5f;
		tween.method = UITweener.Method.EaseOut;
		EventDelegate.Set(tween.onFinished, AfterStartAnimation);
	}

	/// <summary>
	/// The close action is taken before it runs, so an action that reopens the popup keeps the
	/// new one it sets.
	/// </summary>
	public void Close()
	{
		shownPopups.Remove(this);
		Action action = onClose;
		if (persistent)
			NGUITools.SetActive(gameObject, false);
		else
		{
			onClose = null;
			Destroy(gameObject);
		}
		if (action != null)
			action();
	}

	protected UILabel SetLabel(string name, string text)
	{
		return GuiWidgets.Label(transform, name, text);
	}

	protected GameObject SetButton(string name, string caption, Action action)
	{
		return GuiWidgets.Button(transform, name, caption, action);
	}
}
