// Stand-in for UnityEngine.Material and UnityEngine.Shader (Unity engine, not available here).
// A material holds the shader and property values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		// Every shader name is found here: one Shader object per name.
		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Shader shader;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
			foreach (var p in source.m_Textures) m_Textures[p.Key] = p.Value;
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
	}
}
