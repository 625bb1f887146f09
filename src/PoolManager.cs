using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of copies of Resources prefabs, by name. Spawned copies are named after their pool.
/// </summary>
public static class PoolManager
{
    static Dictionary<string, List<GameObject>> m_pools = new Dictionary<string, List<GameObject>>();

    public static GameObject Spawn(string name)
    {
        GameObject g = null;
        List<GameObject> pool;
        if (m_pools.TryGetValue(name, out pool))
        {
            // Skips copies destroyed since, e.g. by a scene load.
            while (!g && pool.Count > 0)
            {
                g = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
            }
        }
        if (!g)
        {
            g = Object.Instantiate(Resources.Load<GameObject>(name));
            g.name = name;
        }
        g.SetActive(true);
        return g;
    }

    public static void Despawn(GameObject g)
    {
        if (!g)
            return;
        List<GameObject> pool;
        if (!m_pools.TryGetValue(g.name, out pool))
            m_pools[g.name] = pool = new List<GameObject>();
        g.SetActive(false);
        if (!pool.Contains(g))
            pool.Add(g);
    }
}
