// Stand-in for PathologicalGames' PoolManager (a small working replacement): named pools, made on first use on a new
// scene object; Spawn reuses a despawned instance of the same prefab or instantiates one; Despawn deactivates it and
// keeps it under the pool's object.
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

		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool pool;
				// A level load destroys the pool's object (and its instances): then a new pool is made.
				if (!pools.TryGetValue(key, out pool) || !pool)
					pools[key] = pool = new GameObject(key).AddComponent<SpawnPool>();
				return pool;
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = null;
			List<Transform> free;
			if (despawned.TryGetValue(prefab, out free))
				while (!inst && free.Count > 0)
				{
					inst = free[free.Count - 1];
					free.RemoveAt(free.Count - 1);
				}
			if (!inst)
			{
				inst = (Object.Instantiate(prefab.gameObject, pos, rot) as GameObject).transform;
				prefabOf[inst] = prefab;
			}
			inst.position = pos;
			inst.gameObject.SetActive(true);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			Transform prefab;
			if (!prefabOf.TryGetValue(instance, out prefab))
			{
				Debug.LogError("SpawnPool " + name + ": " + instance.name + " was not spawned by this pool");
				return;
			}
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free))
				despawned[prefab] = free = new List<Transform>();
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			if (!free.Contains(instance))
				free.Add(instance);
		}
	}
}
