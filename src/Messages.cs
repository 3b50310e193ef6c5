using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Timed level messages drawn with IMGUI: centred, below the centre, or as tool lines for the
/// console. A message with a channel replaces the earlier one of that channel. Its time starts
/// when it is first shown; a time of 0 keeps it until the next Clear.
/// </summary>
public class Messages
{
	private class Message
	{
		public string text;
		public MessageKind kind;
		public string channel;
		public float time;
		public float endTime = -1;
	}

	private readonly Style style;
	private readonly List<Message> messages = new List<Message>();

	public Messages(Style style)
	{
		this.style = style;
	}

	public void Add(string text, MessageKind kind, string channel, float messageTime = 0)
	{
		if (!string.IsNullOrEmpty(channel))
			messages.RemoveAll(m => m.channel == channel);
		messages.Add(new Message { text = text, kind = kind, channel = channel, time = messageTime });
	}

	/// <summary>
	/// Removes the messages whose time is over; unshown timed messages wait to be shown.
	/// </summary>
	public void Clear()
	{
		float now = Time.realtimeSinceStartup;
		messages.RemoveAll(m => m.endTime >= 0 && now >= m.endTime);
	}

	public void SetShowed()
	{
		float now = Time.realtimeSinceStartup;
		foreach (Message message in messages)
			if (message.endTime < 0)
				message.endTime = now + message.time;
	}

	public void Draw()
	{
		SetShowed();
		GUILayout.BeginVertical();
		foreach (MessageKind kind in new[] { MessageKind.Centred, MessageKind.SubCentred })
			foreach (Message message in messages)
				if (message.kind == kind)
					GUILayout.Label(message.text);
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Appends the tool lines to the console text.
	/// </summary>
	public void DrawCosole(StringBuilder console)
	{
		SetShowed();
		foreach (Message message in messages)
			if (message.kind == MessageKind.Tool)
				console.AppendLine(message.text);
	}
}
