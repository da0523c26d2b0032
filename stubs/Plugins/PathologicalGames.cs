// Stand-in for target tracking (PathologicalGames): a small working replacement. Each frame a
// TargetTracker detects the active Targetables within its range and tells them when one comes
// into range and when it leaves, goes inactive or is destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class Targetable : MonoBehaviour
	{
		public delegate void OnDetectedDelegate(TargetTracker source);
		public delegate void OnNotDetectedDelegate(TargetTracker source);
		OnDetectedDelegate onDetected;
		OnNotDetectedDelegate onNotDetected;

		public void AddOnDetectedDelegate(OnDetectedDelegate del) { onDetected += del; }
		public void AddOnNotDetectedDelegate(OnNotDetectedDelegate del) { onNotDetected += del; }

		internal void Detected(TargetTracker source) { onDetected?.Invoke(source); }
		internal void NotDetected(TargetTracker source) { onNotDetected?.Invoke(source); }
	}

	public class TargetTracker : MonoBehaviour
	{
		public float range = 5f;
		readonly List<Targetable> inRange = new List<Targetable>();

		void Update()
		{
			List<Targetable> found = new List<Targetable>();
			Vector3 p = transform.position;
			foreach (Targetable t in Object.FindObjectsOfType<Targetable>())
			{
				Vector3 d = t.transform.position - p;
				if (t.enabled && d.x * d.x + d.y * d.y <= range * range) found.Add(t);
			}
			foreach (Targetable t in inRange.ToArray())
			{
				if (!found.Contains(t))
				{
					inRange.Remove(t);
					t.NotDetected(this);
				}
			}
			foreach (Targetable t in found)
			{
				if (!inRange.Contains(t))
				{
					inRange.Add(t);
					t.Detected(this);
				}
			}
		}

		// A tracker turned off loses what it had detected.
		void OnDisable()
		{
			foreach (Targetable t in inRange.ToArray()) t.NotDetected(this);
			inRange.Clear();
		}
	}
}
