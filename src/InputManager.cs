using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the pointer into touches that keep their identity from the frame they begin until the
/// frame after they end, so the level can claim a touch (usage) for one purpose. Sits on the
/// level's GameLogic object.
/// </summary>
public class InputManager : MonoBehaviour
{
	public class Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public TouchType type;
		public TouchUsage usage { get; set; }
	}

	public List<Touch> Touches = new List<Touch>();

	private Touch mouse;

	public static void SetTouchUsage(Touch touch, TouchUsage usage)
	{
		touch.usage = usage;
	}

	private void Update()
	{
		if (mouse != null && mouse.phase == TouchPhase.Ended)
		{
			Touches.Remove(mouse);
			mouse = null;
		}
		Vector2 position = Input.mousePosition;
		if (Input.GetMouseButton(0))
		{
			if (mouse == null)
			{
				mouse = new Touch { phase = TouchPhase.Began, position = position, type = TouchType.MouseLeft, usage = StartUsage() };
				Touches.Add(mouse);
			}
			else
			{
				mouse.phase = mouse.position == position ? TouchPhase.Stationary : TouchPhase.Moved;
				mouse.position = position;
			}
		}
		else if (mouse != null)
		{
			mouse.phase = TouchPhase.Ended;
			mouse.position = position;
		}
	}

	/// <summary>
	/// A touch that begins while the UI is in a mode of its own (setting a rally point, a popup)
	/// belongs to the UI; otherwise it starts free for the hero and the spells.
	/// </summary>
	private static TouchUsage StartUsage()
	{
		if (The.ui == null)
		{
			return TouchUsage.Free;
		}
		switch (The.ui.uiStatus)
		{
			case UIStatus.Normal:
			case UIStatus.BuildingMode:
			case UIStatus.WaitForSpellTarget:
				return TouchUsage.Free;
			default:
				return TouchUsage.UI;
		}
	}
}
