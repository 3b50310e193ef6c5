using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the level's dialog session: queued lines are shown one by one in the cinematic dialog
/// cloud, each for a few seconds. Skipping ends the whole session.
/// </summary>
public class Dialogs : MonoBehaviour
{
	private const float LineTime = 4f;

	private static Dialogs instance;
	private readonly Queue<string> lines = new Queue<string>();
	private DialogCloudCinematic cloud;
	private float lineEnd;

	private void Awake()
	{
		instance = this;
	}

	internal void Say(string text)
	{
		lines.Enqueue(text);
	}

	public bool IsAny()
	{
		return cloud != null || lines.Count > 0;
	}

	public static void SkipCurrentSession()
	{
		if (instance == null)
			return;
		instance.lines.Clear();
		instance.CloseCloud();
	}

	private void CloseCloud()
	{
		if (cloud != null)
			cloud.GetComponent<SimpleDialog>().Close();
		cloud = null;
	}

	private void Update()
	{
		if (cloud != null && Time.time < lineEnd)
			return;
		CloseCloud();
		if (lines.Count > 0 && The.gameLogic != null && The.gameLogic.gui.cinematic != null)
		{
			cloud = The.gameLogic.gui.cinematic.GetDialogPanel();
			cloud.SetText(lines.Dequeue());
			lineEnd = Time.time + LineTime;
		}
	}
}
