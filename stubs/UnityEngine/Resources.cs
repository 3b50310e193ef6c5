// Stand-in for UnityEngine.Resources (Unity engine, not available here). The only asset files are the
// game's text assets, src/Resources/PATH.txt copied beside the program; otherwise a path gives a blank
// prefab named after its last segment (made by EngineHost.CreatePrefab, with a blank MeshRenderer, as
// the game's resource prefabs are drawn quads), or a blank texture, sprite, clip, material, font or
// text asset. The same path gives the same asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			// Prefabs are kept per path; a component type asks for that component of the prefab.
			bool prefab = systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance);
			string key = prefab ? path : path + "|" + systemTypeInstance.FullName;
			Object asset;
			if (!s_Assets.TryGetValue(key, out asset) || asset == null)
			{
				asset = prefab ? EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1)) : CreateBlank(systemTypeInstance, path);
				if (asset == null)
					return null;
				if (prefab)
					((GameObject)asset).AddComponent<MeshRenderer>();
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
				s_Assets[key] = asset;
			}
			if (prefab && systemTypeInstance != typeof(GameObject))
				return ((GameObject)asset).GetComponent(systemTypeInstance);
			return asset;
		}

		static Object CreateBlank(Type type, string path)
		{
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2);
			if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
			if (type == typeof(Material)) return new Material((Shader)null);
			if (type == typeof(AudioClip)) return new AudioClip();
			if (type == typeof(Font)) return new Font();
			if (type == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				return new TextAsset { bytes = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0] };
			}
			return null;
		}

		public static void UnloadUnusedAssets() { }
	}
}
