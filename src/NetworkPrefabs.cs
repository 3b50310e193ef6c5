using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefabs that can be instantiated over the network; their index is their network id.
/// </summary>
public class NetworkPrefabs : MonoBehaviour
{
    public List<Transform> prefabLibrary = new List<Transform>();
}
