// The host's part: plays the Unity player's role for the game in src/. It starts the engine stand-in,
// builds the root objects of each scene the game loads (Scenes.cs), runs frames, and reads one typed
// command a line from standard input: click NAME, type TEXT, key NAME, wait SECONDS, show, quit.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	const float CommandSeconds = 0.5f;

	public static int Main(string[] args)
	{
		Start();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Command(line.Trim()))
				break;
		}
		EngineHost.Shutdown();
		Console.WriteLine("quit");
		return 0;
	}

	public static void Start()
	{
		EngineHost.SceneExists = Scenes.Exists;
		EngineHost.BuildScene = Scenes.Build;
		EngineHost.LoadScene(Scenes.First);
		EngineHost.Run(CommandSeconds);
	}

	/// <summary>Runs one typed command; false when the host should stop.</summary>
	public static bool Command(string line)
	{
		if (line.Length == 0)
			return true;
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "click": Click(arg); break;
			case "type": Type(arg); break;
			// Keys held together are joined by '+': key LeftShift+LeftControl+LeftAlt+F2.
			case "key": foreach (var key in arg.Split('+')) Key((KeyCode)Enum.Parse(typeof(KeyCode), key, true)); break;
			case "wait": EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return true;
			case "show": Show(); return true;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + verb); return true;
		}
		EngineHost.Run(CommandSeconds);
		return true;
	}

	/// <summary>
	/// An NGUI object (by name; the newest of that name, as the top popup covers those below) gets
	/// NGUI's OnClick message, and an object with a collider that is no NGUI control also Unity's
	/// mouse messages, the mouse moved onto it; a path node (a point of the map, e.g. Gate, Finish) is a
	/// tap on the ground there, the mouse moved onto it and pressed; otherwise an IMGUI button with that caption is clicked.
	/// </summary>
	static void Click(string name)
	{
		var target = EngineHost.SceneObjects.LastOrDefault(go => go.activeInHierarchy && go.name == name && Clickable(go));
		selected = target;
		if (target != null)
		{
			// As NGUI's own input does: press, release, then click.
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			// As Unity does for a collider under the mouse: down, then up over it.
			if (Camera.main != null && !NguiControl(target))
			{
				EngineHost.MousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
				foreach (var message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
					target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				// Ground (a path node with no collider): the mouse pressed there.
				if (!Touchable(target))
					EngineHost.QueueKey(KeyCode.Mouse0);
			}
		}
		else
			EngineHost.QueueClick(name);
	}

	static GameObject selected;

	/// <summary>A key goes to the input and, as NGUI's OnKey, to the object clicked last (a slider steps with the arrows).</summary>
	static void Key(KeyCode key)
	{
		EngineHost.QueueKey(key);
		if (selected != null && selected.activeInHierarchy)
			selected.SendMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);
	}

	static bool Clickable(GameObject go)
	{
		return NguiControl(go) || Touchable(go) || go.GetComponent<Node>() != null;
	}

	static bool NguiControl(GameObject go)
	{
		return go.GetComponent<UIButton>() != null || go.GetComponent<UIEventListener>() != null || go.GetComponent<UIToggle>() != null;
	}

	/// <summary>An object with an enabled collider, 3D or 2D, as Unity's mouse reaches it.</summary>
	static bool Touchable(GameObject go)
	{
		var collider = go.GetComponent<Collider>();
		var collider2D = go.GetComponent<Collider2D>();
		return collider != null && collider.enabled || collider2D != null && collider2D.enabled;
	}

	static void Type(string text)
	{
		var input = EngineHost.SceneObjects.Select(go => go.GetComponent<UIInput>())
			.FirstOrDefault(i => i != null && i.gameObject.activeInHierarchy && i.isSelected);
		if (input != null)
			input.value = text;
		else
			EngineHost.QueueText(text);
	}

	static void Show()
	{
		foreach (var drawn in EngineHost.Drawn)
			Console.WriteLine(drawn);
		foreach (var go in EngineHost.SceneObjects.Where(go => go.activeInHierarchy))
		{
			var label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				Console.WriteLine("label: " + label.text);
			if (go.GetComponent<UIButton>() != null || go.GetComponent<UIEventListener>() != null)
				Console.WriteLine("button: " + go.name);
		}
	}
}
