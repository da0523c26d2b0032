// Stand-in for Unity's player loop: the host's part, which Unity has no API for. Step() runs one
// frame of 0.02 s; Scenes holds the scene builders that Application.LoadLevel runs by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public object wait;
			public float timer;
			public bool done;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
				Step();
		}

		public static void Step()
		{
			foreach (var behaviour in Behaviours())
			{
				if (!behaviour.started && behaviour.Running)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			// Runs FixedUpdate exactly once per frame, where Unity runs it zero or more times to
			// keep pace with fixed time; with both steps at 0.02 s the counts match.
			SendAll("FixedUpdate");
			Physics();
			ResumeAll(r => r.wait is WaitForFixedUpdate);
			SendAll("Update");
			// A routine started during Update that yields null or WaitForSeconds(0.02) resumes in
			// this same frame, where Unity waits for the next one; any other yielded value, such
			// as a nested IEnumerator, never resumes here, unlike Unity.
			ResumeAll(r => r.wait == null || (r.wait is WaitForSeconds && (r.timer -= Time.deltaTime) <= 0));
			SendAll("LateUpdate");
			foreach (var obj in destroyQueue.ToList())
				DestroyNow(obj);
			destroyQueue.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
		}

		static void SendAll(string message)
		{
			foreach (var behaviour in Behaviours())
			{
				if (behaviour.started && behaviour.Running)
					behaviour.Send(message);
			}
		}

		static void ResumeAll(Func<Routine, bool> ready)
		{
			foreach (var routine in routines.ToList())
			{
				if (!routine.done && ready(routine))
					Resume(routine);
			}
			routines.RemoveAll(r => r.done);
		}

		internal static void Resume(Routine routine)
		{
			try
			{
				if (routine.body.MoveNext())
				{
					routine.wait = routine.body.Current;
					var seconds = routine.wait as WaitForSeconds;
					if (seconds != null)
						routine.timer = seconds.seconds;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			routine.done = true;
		}

		internal static void StopRoutines(Func<Routine, bool> which)
		{
			foreach (var routine in routines.Where(which))
				routine.done = true;
		}

		// A non-kinematic body falls and moves by its velocity; trigger boxes that start or stop
		// overlapping get OnTriggerEnter2D and OnTriggerExit2D. No collision response.
		static void Physics()
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (body.isKinematic)
					continue;
				body.velocity += Vector2.down * 9.81f * body.gravityScale * Time.fixedDeltaTime;
				body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
			}
			var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (var trigger in colliders.Where(c => c.isTrigger))
			{
				foreach (var other in colliders)
				{
					// Every collider is treated as an axis-aligned box of its Size centred on its
					// transform, ignoring rotation, scale and offset, where Unity uses each
					// collider's real shape.
					if (other.gameObject != trigger.gameObject && (!other.isTrigger || other.id < trigger.id) && Overlap(trigger, other))
						now.Add((trigger, other));
				}
			}
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
				Touch(pair, "OnTriggerEnter2D");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
				Touch(pair, "OnTriggerExit2D");
			// A collider despawned on touching may come back in the same place: it touches anew.
			touching = new HashSet<(Collider2D, Collider2D)>(now.Where(p => p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy));
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector3 gap = a.transform.position - b.transform.position;
			Vector2 sizeA = a.Size, sizeB = b.Size;
			return Math.Abs(gap.x) < (sizeA.x + sizeB.x) / 2 && Math.Abs(gap.y) < (sizeA.y + sizeB.y) / 2;
		}

		static void Touch((Collider2D, Collider2D) pair, string message)
		{
			Notify(pair.Item1, pair.Item2, message);
			Notify(pair.Item2, pair.Item1, message);
		}

		static void Notify(Collider2D self, Collider2D other, string message)
		{
			if (self.destroyed || !self.gameObject.activeInHierarchy)
				return;
			foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				if (!behaviour.destroyed)
					behaviour.Send(message, other);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			var go = obj as GameObject;
			if (go == null)
			{
				var behaviour = obj as MonoBehaviour;
				if (behaviour != null && behaviour.awoken && behaviour.Running)
					behaviour.Send("OnDisable");
				((Component)obj).gameObject.components.Remove((Component)obj);
				obj.destroyed = true;
				StopRoutines(r => r.owner == obj);
				return;
			}
			if (go.activeInHierarchy)
				go.SetActive(false);
			foreach (var child in go.transform.children.ToList())
				DestroyNow(child.gameObject);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			foreach (var component in go.components)
				component.destroyed = true;
			objects.Remove(go);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; }

		// Destroys every object not kept by DontDestroyOnLoad, then builds the scene if the
		// Scenes table has it (for the menu and map scenes only the name is kept).
		public static void LoadLevel(string name)
		{
			// Unlike Unity, which loads a level on the next frame, this destroys the old objects
			// and builds the new scene during the call.
			loadedLevelName = name;
			foreach (var go in EngineLoop.objects.Where(o => o.transform.parent == null && !o.kept).ToList())
				EngineLoop.DestroyNow(go);
			Action build;
			if (EngineLoop.Scenes.TryGetValue(name, out build))
				build();
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		// The upper bound is excluded, as Unity's int overload does.
		public static int Range(int min, int max)
		{
			return min >= max ? min : random.Next(min, max);
		}
	}

	public static class Input
	{
		// No device here: every axis rests at 0.
		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	// Kept in memory.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}
}
