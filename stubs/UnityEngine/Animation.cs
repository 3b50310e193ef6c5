// Stand-in for UnityEngine.Animation and UnityEngine.Animator (Unity engine, not available here).
// Nothing moves: they hold the clip or state being played and the parameters set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		string m_Playing;

		// Plays the default clip.
		public bool Play() { m_Playing = ""; return true; }
		public bool Play(string animation) { m_Playing = animation; return true; }
		public void CrossFade(string animation, float fadeLength = 0.3f) { m_Playing = animation; }
		public void Stop() { m_Playing = null; }
		public bool IsPlaying(string name) { return m_Playing == name; }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		readonly Dictionary<int, int> m_States = new Dictionary<int, int>();
		readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();

		public bool applyRootMotion = true;
		public int layerCount = 1;

		// Unity's hash: the CRC-32 of the name.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
		public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
		public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
		// A trigger stays set until a transition would consume it; none runs here.
		public void SetTrigger(string name) { m_Parameters[StringToHash(name)] = true; }

		public float GetFloat(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is float ? (float)v : 0f; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(StringToHash(name), out v) && v is bool && (bool)v; }

		public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
		public bool IsInTransition(int layerIndex) { return false; }

		// States of the base layer are named "Base Layer.<name>" in their hash, as in Unity.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_States[layer] = StringToHash(layer == 0 ? "Base Layer." + stateName : stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int hash;
			m_States.TryGetValue(layerIndex, out hash);
			return new AnimatorStateInfo { nameHash = hash };
		}
	}
}
