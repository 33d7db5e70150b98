// Stand-in for the PoolManager SpawnPool component (not the real code): only the members this game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps instances of prefabs under this object's transform and reuses despawned ones.</summary>
public class SpawnPool : MonoBehaviour
{
	private readonly List<Transform> _spawned = new List<Transform>();
	private readonly Dictionary<Transform, Transform> _prefabOf = new Dictionary<Transform, Transform>();
	private readonly Dictionary<Transform, List<Transform>> _despawned = new Dictionary<Transform, List<Transform>>();

	/// <summary>Returns an active instance of prefab parented to the pool (a despawned one when
	/// there is one) and sends OnSpawned to it and its children.</summary>
	public Transform Spawn(Transform prefab)
	{
		Transform inst = null;
		List<Transform> free;
		if (_despawned.TryGetValue(prefab, out free))
		{
			while (inst == null && free.Count > 0)
			{
				inst = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
		}
		if (inst == null)
		{
			inst = Object.Instantiate(prefab.gameObject).transform;
			_prefabOf[inst] = prefab;
		}
		if (inst.parent != transform)
			inst.parent = transform;
		_spawned.Add(inst);
		inst.gameObject.SetActive(true);
		inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	/// <summary>Sends OnDespawned to the instance and its children, then deactivates it and keeps it
	/// for reuse.</summary>
	public void Despawn(Transform instance)
	{
		if (!_spawned.Remove(instance))
		{
			Debug.LogWarning("SpawnPool " + name + ": " + (instance == null ? "null" : instance.name) + " is not a spawned instance of this pool");
			return;
		}
		if (instance == null) return;
		instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
		if (instance.parent != transform)
			instance.parent = transform;
		Transform prefab = _prefabOf[instance];
		List<Transform> free;
		if (!_despawned.TryGetValue(prefab, out free))
			_despawned[prefab] = free = new List<Transform>();
		free.Add(instance);
	}

	/// <summary>Despawns every spawned instance.</summary>
	public void DespawnAll()
	{
		foreach (Transform inst in _spawned.ToArray())
			Despawn(inst);
	}
}
