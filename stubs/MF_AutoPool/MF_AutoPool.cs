// Replacement for the MF_AutoPool object-pool asset: per prefab, a pool of inactive copies made with
// Object.Instantiate; Spawn activates one (making more when none is free), Despawn puts it back.
using System.Collections.Generic;
using UnityEngine;

public static class MF_AutoPool
{
    class Pool
    {
        public GameObject Prefab;
        public int AddCount;
        public readonly List<GameObject> Free = new List<GameObject>();
        public readonly HashSet<GameObject> Owned = new HashSet<GameObject>();

        public void Add(int count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject copy = Object.Instantiate(Prefab);
                copy.SetActive(false);
                Free.Add(copy);
                Owned.Add(copy);
            }
        }
    }

    static readonly Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();

    static MF_AutoPool()
    {
        EngineHost.Resetting += pools.Clear;
    }

    public static void InitializeSpawn(GameObject prefab, int addPool, int minPool)
    {
        if (prefab == null || pools.ContainsKey(prefab))
        {
            return;
        }
        Pool pool = new Pool { Prefab = prefab, AddCount = addPool };
        pool.Add(minPool);
        pools.Add(prefab, pool);
    }

    /// <summary>
    /// A copy that a pool owns spawns from that pool; an object with no pool gets one of its own.
    /// </summary>
    public static GameObject Spawn(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        Pool pool = FindPool(prefab);
        if (pool == null)
        {
            InitializeSpawn(prefab, 1, 0);
            pool = pools[prefab];
        }
        // Copies destroyed elsewhere (e.g. by a scene load) are dropped.
        pool.Free.RemoveAll(copy => !copy);
        if (pool.Free.Count == 0)
        {
            pool.Add(System.Math.Max(1, pool.AddCount));
        }
        GameObject spawned = pool.Free[pool.Free.Count - 1];
        pool.Free.RemoveAt(pool.Free.Count - 1);
        spawned.SetActive(true);
        return spawned;
    }

    public static bool Despawn(GameObject obj)
    {
        Pool pool = obj == null ? null : FindOwner(obj);
        if (pool == null)
        {
            return false;
        }
        obj.SetActive(false);
        if (!pool.Free.Contains(obj))
        {
            pool.Free.Add(obj);
        }
        return true;
    }

    /// <summary>
    /// Destroys the free copies; copies still in use are no longer owned, so their Despawn fails.
    /// </summary>
    public static void RemovePool(GameObject prefab)
    {
        if (prefab == null || !pools.TryGetValue(prefab, out Pool pool))
        {
            return;
        }
        foreach (GameObject copy in pool.Free)
        {
            if (copy)
            {
                Object.Destroy(copy);
            }
        }
        pools.Remove(prefab);
    }

    static Pool FindPool(GameObject prefab)
    {
        return pools.TryGetValue(prefab, out Pool pool) ? pool : FindOwner(prefab);
    }

    static Pool FindOwner(GameObject obj)
    {
        foreach (Pool pool in pools.Values)
        {
            if (pool.Owned.Contains(obj))
            {
                return pool;
            }
        }
        return null;
    }
}
