using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances that the game has hidden (deactivated) instead of creating new ones; in
/// network games every instance is created through NetworkLogic so both games get it.
/// </summary>
public static class ObjectPool
{
    private static readonly Dictionary<Transform, List<Transform>> pool = new Dictionary<Transform, List<Transform>>();

    /// <summary>
    /// Forgets instances destroyed with the previous scene.
    /// </summary>
    public static void ManualStart()
    {
        foreach (var instances in pool.Values)
        {
            instances.RemoveAll(t => t == null);
        }
    }

    public static Transform NetworkInstantiate(Transform prefab)
    {
        if (Session.GameType == GameType.Network)
        {
            return NetworkLogic.NetworkInstantiate(prefab);
        }
        List<Transform> instances;
        if (!pool.TryGetValue(prefab, out instances))
        {
            instances = new List<Transform>();
            pool.Add(prefab, instances);
        }
        foreach (var instance in instances)
        {
            if (instance != null && !instance.gameObject.activeSelf)
            {
                instance.gameObject.SetActive(true);
                return instance;
            }
        }
        var created = NetworkLogic.NetworkInstantiate(prefab);
        instances.Add(created);
        return created;
    }

    /// <summary>
    /// Hides every pooled instance and empties the pool (the scene is changing).
    /// </summary>
    public static void HideAll()
    {
        foreach (var instances in pool.Values)
        {
            foreach (var instance in instances)
            {
                if (instance != null) instance.gameObject.SetActive(false);
            }
        }
        pool.Clear();
    }
}
