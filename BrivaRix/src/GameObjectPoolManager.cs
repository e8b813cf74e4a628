using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs. GetObj hands out a recycled instance of the prefab, or makes one;
/// Recycle hides an instance and keeps it for the next GetObj. Instances are pooled under their
/// prefab's name, kept from GetObj, since callers may rename them (a card takes its cell id).
/// </summary>
public static class GameObjectPoolManager
{
    private static readonly Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();
    private static readonly Dictionary<GameObject, string> prefabNames = new Dictionary<GameObject, string>();
    private static Transform poolRoot;

    /// <summary>
    /// An instance of the prefab at that Resources path.
    /// </summary>
    public static GameObject GetObj(string path)
    {
        return GetObj(Resources.Load<GameObject>(path));
    }

    /// <summary>
    /// An active instance of the prefab, at the root of the scene.
    /// </summary>
    public static GameObject GetObj(GameObject prefab)
    {
        Stack<GameObject> free;
        if (pool.TryGetValue(prefab.name, out free))
        {
            while (free.Count > 0)
            {
                GameObject obj = free.Pop();
                // An instance destroyed while in the pool is dropped.
                if (obj != null)
                {
                    obj.transform.SetParent(null);
                    obj.SetActive(true);
                    return obj;
                }
            }
        }
        GameObject created = Object.Instantiate(prefab);
        created.name = prefab.name;
        prefabNames[created] = prefab.name;
        return created;
    }

    /// <summary>
    /// Hides the instance and keeps it for reuse; resetParent moves it off its parent into the
    /// pool's own object.
    /// </summary>
    public static void Recycle(GameObject obj, bool resetParent = true)
    {
        obj.SetActive(false);
        if (resetParent)
        {
            if (poolRoot == null)
            {
                poolRoot = new GameObject("GameObjectPool").transform;
                Object.DontDestroyOnLoad(poolRoot.gameObject);
            }
            obj.transform.SetParent(poolRoot, false);
        }
        string key;
        if (!prefabNames.TryGetValue(obj, out key))
        {
            key = obj.name;
        }
        Stack<GameObject> free;
        if (!pool.TryGetValue(key, out free))
        {
            free = new Stack<GameObject>();
            pool.Add(key, free);
        }
        // An instance recycled twice is still handed out only once.
        if (!free.Contains(obj))
        {
            free.Push(obj);
        }
    }
}
