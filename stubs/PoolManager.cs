// Stand-in for PoolManager (PathologicalGames), the object-pooling plugin the game spawns its
// monsters, items and floating texts from. A SpawnPool keeps named prefabs; Spawn reuses a
// despawned copy or instantiates one under the pool; Despawn hides a copy for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        Dictionary<Transform, string> copies = new Dictionary<Transform, string>();
        List<Transform> free = new List<Transform>();

        // Stand-in only: the host registers each prefab of the pool, keyed by its name.
        public void Add(GameObject prefab)
        {
            prefabs[prefab.name] = prefab;
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform t = free.Find(c => copies[c] == prefabName);
            if (t == null)
            {
                t = Instantiate(prefabs[prefabName]).transform;
                copies[t] = prefabName;
            }
            free.Remove(t);
            t.SetParent(transform);
            t.position = pos;
            t.rotation = rot;
            t.gameObject.SetActive(true);
            return t;
        }

        public void Despawn(Transform t)
        {
            t.gameObject.SetActive(false);
            if (copies.ContainsKey(t) && !free.Contains(t)) free.Add(t);
        }

        public void DespawnAll()
        {
            foreach (Transform t in copies.Keys) Despawn(t);
        }
    }
}
