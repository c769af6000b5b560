// Stand-in for the PoolManager plug-in: named pools that reuse despawned instances of a prefab.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        readonly List<KeyValuePair<Transform, Transform>> instances = new List<KeyValuePair<Transform, Transform>>();
        readonly Dictionary<Transform, int> despawns = new Dictionary<Transform, int>();

        void Awake()
        {
            PoolManager.Pools[name] = this;
        }

        // Reuses an inactive instance of the prefab, or makes one; placed, then activated.
        public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            foreach (var pair in instances)
                if (pair.Key == prefab && pair.Value && !pair.Value.gameObject.activeSelf)
                {
                    pair.Value.position = position;
                    pair.Value.rotation = rotation;
                    pair.Value.gameObject.SetActive(true);
                    return pair.Value;
                }
            var instance = ((GameObject)Instantiate(prefab.gameObject, position, rotation)).transform;
            instances.Add(new KeyValuePair<Transform, Transform>(prefab, instance));
            return instance;
        }

        public void Despawn(Transform instance)
        {
            despawns[instance] = Despawns(instance) + 1;
            instance.gameObject.SetActive(false);
        }

        // Timed on the pool; an instance despawned in the meantime is left alone.
        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnAfter(instance, seconds, Despawns(instance)));
        }

        IEnumerator DespawnAfter(Transform instance, float seconds, int despawnsBefore)
        {
            yield return new WaitForSeconds(seconds);
            if (Despawns(instance) == despawnsBefore)
                Despawn(instance);
        }

        int Despawns(Transform instance)
        {
            int count;
            despawns.TryGetValue(instance, out count);
            return count;
        }
    }
}
