// Stand-in for cInput (the cInput key-binding asset, not available here): named actions bound to up
// to two keys, each with an optional modifier key. Bindings are kept in PlayerPrefs, so a binding
// saved in one run holds in the next; key presses come from UnityEngine.Input.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	class Binding
	{
		public KeyCode primary, secondary, primaryModifier, secondaryModifier;
	}

	static Dictionary<string, Binding> bindings = new Dictionary<string, Binding>();
	internal static List<string> Actions = new List<string>();
	static List<KeyCode> modifiers = new List<KeyCode>();

	public static void Init()
	{
		bindings.Clear();
		Actions.Clear();
		modifiers.Clear();
	}

	/// <summary>Defines an action with its default keys; keys saved earlier for it win.</summary>
	public static void SetKey(string action, string primary, string secondary = "None",
		string primaryModifier = "None", string secondaryModifier = "None")
	{
		string keys = PlayerPrefs.GetString("cInput_" + action);
		if (string.IsNullOrEmpty(keys))
		{
			keys = primary + "|" + secondary + "|" + primaryModifier + "|" + secondaryModifier;
			PlayerPrefs.SetString("cInput_" + action, keys);
		}
		string[] names = keys.Split('|');
		Binding binding = new Binding();
		binding.primary = Parse(names[0]);
		binding.secondary = Parse(names[1]);
		binding.primaryModifier = Parse(names[2]);
		binding.secondaryModifier = Parse(names[3]);
		if (!bindings.ContainsKey(action)) Actions.Add(action);
		bindings[action] = binding;
	}

	/// <summary>Binds a new primary key to the action and saves it.</summary>
	public static void ChangeKey(string action, KeyCode primary)
	{
		Binding b = bindings[action];
		b.primary = primary;
		PlayerPrefs.SetString("cInput_" + action, b.primary + "|" + b.secondary + "|" + b.primaryModifier + "|" + b.secondaryModifier);
	}

	/// <summary>The name of the action's primary (input 1) or secondary (input 2) key.</summary>
	public static string GetText(string action, int input = 1)
	{
		Binding b = bindings[action];
		return (input == 2 ? b.secondary : b.primary).ToString();
	}

	/// <summary>Marks a key as a modifier: keys bound without a modifier do not fire while it is held.</summary>
	public static void AddModifier(KeyCode key)
	{
		if (!modifiers.Contains(key)) modifiers.Add(key);
	}

	public static bool GetKeyDown(string action)
	{
		Binding binding;
		if (!bindings.TryGetValue(action, out binding))
		{
			Debug.LogError("cInput: no action named " + action);
			return false;
		}
		return Fires(binding.primary, binding.primaryModifier) || Fires(binding.secondary, binding.secondaryModifier);
	}

	static bool Fires(KeyCode key, KeyCode modifier)
	{
		if (key == KeyCode.None || !Input.GetKeyDown(key)) return false;
		if (modifier != KeyCode.None) return Input.GetKey(modifier);
		foreach (KeyCode held in modifiers)
		{
			if (held != key && Input.GetKey(held)) return false;
		}
		return true;
	}

	static KeyCode Parse(string name)
	{
		try
		{
			return (KeyCode)Enum.Parse(typeof(KeyCode), name);
		}
		catch (ArgumentException)
		{
			Debug.LogError("cInput: unknown key " + name);
			return KeyCode.None;
		}
	}
}
