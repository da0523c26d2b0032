using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Rooster {
	/// <summary>
	/// Pool of objects by name. A despawned object is deactivated and reused by the next spawn of
	/// its name; a new one is built by the scene's builder of that name, which returns it inactive.
	/// </summary>
	public static class PoolUtils {

		public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

		public static Transform Spawn(string name, Vector3 position, Quaternion rotation)
		{
			List<GameObject> pool;
			if(!pools.TryGetValue(name, out pool))
			{
				pool = new List<GameObject>();
				pools[name] = pool;
			}
			// Objects destroyed since (e.g. by a scene load) leave the pool.
			pool.RemoveAll(obj => obj == null);

			GameObject spawned = pool.Find(obj => !obj.activeSelf);
			if(spawned == null)
			{
				spawned = prefabs[name]();
				pool.Add(spawned);
			}

			Transform trans = spawned.transform;
			trans.position = position;
			trans.rotation = rotation;
			spawned.SetActive(true);
			return trans;
		}

		public static T Spawn<T>(string name, Vector3 position, Quaternion rotation) where T : Component
		{
			return Spawn(name, position, rotation).GetComponent<T>();
		}

		public static void Despawn(Transform trans)
		{
			if(trans != null && trans.gameObject.activeSelf)
			{
				trans.gameObject.SetActive(false);
			}
		}

		public static void Despawn(Transform trans, float seconds)
		{
			DOTween.Sequence().AppendInterval(seconds).AppendCallback(()=>{
				Despawn(trans);
			});
		}
	}
}
