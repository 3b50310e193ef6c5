using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A shared list of content sets that several scenes reference.
/// </summary>
public class PrefabConfigList : MonoBehaviour
{
	public List<PrefabConfig> PrefabConfigs = new List<PrefabConfig>();
}
