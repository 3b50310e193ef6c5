using System.Collections.Generic;

/// <summary>
/// Scenes that are built, downloaded and loaded together as one pack.
/// </summary>
public class ScenesPack
{
	public Pack Pack;

	/// <summary>
	/// Whether the pack goes into the application itself rather than being streamed later.
	/// </summary>
	public bool Embedded;

	/// <summary>
	/// Scene name and its path in the project.
	/// </summary>
	public List<KeyValuePair<string, string>> Scenes = new List<KeyValuePair<string, string>>();

	public ScenesPack(Pack pack, bool embedded)
	{
		Pack = pack;
		Embedded = embedded;
	}

	public void Add(string sceneName, string scenePath)
	{
		Scenes.Add(new KeyValuePair<string, string>(sceneName, scenePath));
	}
}
