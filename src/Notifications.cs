using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local notifications of the device. Here they are kept in a list and logged; none is shown.
/// </summary>
public static class Notifications
{
	public class LocalNotification
	{
		public DateTime time;
		public string title;
		public string text;
	}

	public static List<LocalNotification> Scheduled = new List<LocalNotification>();

	public static void ScheduleLocalNotification(DateTime time, string title, string text)
	{
		Debug.Log("Notification at " + time.ToString("u") + ": " + title + " - " + text);
		Scheduled.Add(new LocalNotification { time = time, title = title, text = text });
	}

	public static void RemoveAllLocalNotifications()
	{
		Scheduled.Clear();
	}
}
