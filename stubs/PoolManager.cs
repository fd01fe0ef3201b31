// Stand-in for the Pool Manager plug-in (PathologicalGames.PoolManager): named pools, each made on
// first use, that reuse despawned copies of a prefab instead of instantiating new ones.
// Spawn reactivates a despawned copy of the same prefab (or instantiates one) under the parent;
// Despawn deactivates a copy for reuse. Copies destroyed meanwhile (e.g. by a scene load) are
// dropped. Readable state: SpawnPool.SpawnedCount.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(poolName, out pool))
                {
                    pool = pools[poolName] = new SpawnPool(poolName);
                    Debug.Log("PoolManager: pool " + poolName + " created");
                }
                return pool;
            }
        }
    }

    public class SpawnPool
    {
        public readonly string poolName;
        // Copy -> its prefab, for the copies out in the game; prefab -> copies waiting for reuse.
        readonly Dictionary<Transform, GameObject> spawned = new Dictionary<Transform, GameObject>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<GameObject, List<Transform>> despawned = new Dictionary<GameObject, List<Transform>>(ReferenceEqualityComparer.Instance);

        public SpawnPool(string poolName) { this.poolName = poolName; }

        public int SpawnedCount { get { DropDestroyed(); return spawned.Count; } }

        void DropDestroyed()
        {
            foreach (Transform t in new List<Transform>(spawned.Keys))
                if (t == null) spawned.Remove(t);
            foreach (List<Transform> list in despawned.Values)
                list.RemoveAll(t => t == null);
        }

        public Transform Spawn(GameObject prefab, Transform parent)
        {
            DropDestroyed();
            List<Transform> free;
            Transform copy;
            if (despawned.TryGetValue(prefab, out free) && free.Count > 0)
            {
                copy = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                copy.SetParent(parent);
                copy.gameObject.SetActive(true);
                Debug.Log("PoolManager: " + poolName + " reused " + copy.name);
            }
            else
            {
                GameObject go = Object.Instantiate(prefab) as GameObject;
                copy = go.transform;
                copy.SetParent(parent);
                go.SetActive(true);
                Debug.Log("PoolManager: " + poolName + " spawned " + copy.name);
            }
            spawned[copy] = prefab;
            return copy;
        }

        public void Despawn(Transform copy)
        {
            GameObject prefab;
            if (copy == null || !spawned.TryGetValue(copy, out prefab))
            {
                Debug.Log("PoolManager: " + poolName + " cannot despawn " + (copy == null ? "null" : copy.name) + ": not spawned here");
                return;
            }
            spawned.Remove(copy);
            copy.gameObject.SetActive(false);
            List<Transform> free;
            if (!despawned.TryGetValue(prefab, out free))
                despawned[prefab] = free = new List<Transform>();
            free.Add(copy);
            Debug.Log("PoolManager: " + poolName + " despawned " + copy.name);
        }
    }
}
