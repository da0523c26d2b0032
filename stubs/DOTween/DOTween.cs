// Stand-in for DOTween (DG.Tweening): a small working replacement with the calls the game makes.
// Tweens advance by Time.deltaTime in the Update of one hidden, kept component.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// This stub has only Linear and OutQuad, unlike DOTween's Ease, which has many more.
	/// </summary>
	public enum Ease { Linear, OutQuad }
	public enum PathType { Linear }
	public enum PathMode { Ignore, Full3D, TopDown2D }
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve curve;
		internal TweenCallback onComplete;
		internal bool started, done, killed;
		float waited;

		// A tween whose target object was destroyed is dropped without its callbacks.
		internal virtual bool Dead { get { UnityEngine.Object o = target as UnityEngine.Object; return o is not null && o == null; } }
		internal virtual void Begin() { }
		// Advances a started tween; returns the time left over once it ends, or -1 while it runs.
		internal abstract float Tick(float dt);

		internal float Eased(float t)
		{
			if (curve != null) return curve.Evaluate(t);
			return ease == Ease.OutQuad ? t * (2 - t) : t;
		}

		internal float Run(float dt)
		{
			if (!started)
			{
				waited += dt;
				if (waited < delay) return -1;
				dt = waited - delay;
				started = true;
				Begin();
			}
			float left = Tick(dt);
			if (left >= 0 && !done && !killed)
			{
				done = true;
				onComplete?.Invoke();
			}
			return done ? Math.Max(left, 0) : -1;
		}
	}

	public class Tweener : Tween
	{
		internal float duration, elapsed;
		internal Action begin;
		internal Action<float> apply;

		internal override void Begin() { begin(); }

		internal override float Tick(float dt)
		{
			elapsed += dt;
			apply(Eased(duration > 0 ? Math.Min(1f, elapsed / duration) : 1f));
			return elapsed >= duration ? elapsed - duration : -1;
		}
	}

	public class PathTween : Tweener
	{
		internal PathMode pathMode;
		internal bool lookAt;

		// Turns the target along its way (z angle from the direction), unless the path mode is Ignore.
		public PathTween SetLookAt(float lookAhead)
		{
			// lookAhead is ignored here, and the target turns to its current segment. DOTween
			// instead looks at a point that far ahead along the path.
			lookAt = true;
			return this;
		}
	}

	public class Sequence : Tween
	{
		class Item { public Tween tween; public float interval; public TweenCallback callback; }
		readonly List<Item> items = new List<Item>();
		int index;
		float waited;

		internal override bool Dead { get { return index < items.Count && items[index].tween != null && items[index].tween.Dead; } }

		public Sequence Append(Tween t)
		{
			DOTween.running.Remove(t);
			items.Add(new Item { tween = t });
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			items.Add(new Item { interval = interval });
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			items.Add(new Item { callback = callback });
			return this;
		}

		internal override float Tick(float dt)
		{
			while (index < items.Count && !done && !killed)
			{
				Item it = items[index];
				if (it.tween != null)
				{
					dt = it.tween.Run(dt);
					if (dt < 0) return -1;
				}
				else if (it.callback != null)
				{
					index++;
					it.callback();
					continue;
				}
				else
				{
					waited += dt;
					if (waited < it.interval) return -1;
					dt = waited - it.interval;
					waited = 0;
				}
				index++;
			}
			return dt;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();
		static Runner runner;

		class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tween t in running.ToArray())
				{
					if (t.done || t.killed || t.Dead || Safely(() => t.Run(Time.deltaTime) >= 0))
						running.Remove(t);
				}
			}
		}

		// As DOTween's safe mode: an error in a tween or its callbacks is logged and ends that tween
		// (a scene load leaves a destroyed boss's sequences running).
		static bool Safely(Func<bool> step)
		{
			try
			{
				return step();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return true;
			}
		}

		internal static T Add<T>(T t) where T : Tween
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				runner = go.AddComponent<Runner>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			running.Add(t);
			return t;
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		// Every running tween is dropped where it is, without its callbacks.
		public static void KillAll()
		{
			foreach (Tween t in running) t.killed = true;
			running.Clear();
		}

		/// <summary>
		/// This stub returns nothing, unlike DOTween's Kill, which returns the number of tweens
		/// killed.
		/// </summary>
		public static void Kill(object target)
		{
			foreach (Tween t in running.ToArray())
			{
				if (Equals(t.target, target))
				{
					t.killed = true;
					running.Remove(t);
				}
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
		public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static T Make<T>(T tw, Transform target, float duration, Action begin, Action<float> apply) where T : Tweener
		{
			tw.target = target;
			tw.duration = duration;
			tw.begin = begin;
			tw.apply = apply;
			return DOTween.Add(tw);
		}

		static Vector3 Between(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return Make(new Tweener(), t, duration, () => from = t.position, e => t.position = Between(from, endValue, e));
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return Make(new Tweener(), t, duration, () => from = t.localPosition, e => t.localPosition = Between(from, endValue, e));
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
		{
			return DOLocalMoveAxis(t, endValue, duration, p => p.x, (p, v) => new Vector3(v, p.y, p.z));
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
		{
			return DOLocalMoveAxis(t, endValue, duration, p => p.y, (p, v) => new Vector3(p.x, v, p.z));
		}

		static Tweener DOLocalMoveAxis(Transform t, float endValue, float duration, Func<Vector3, float> get, Func<Vector3, float, Vector3> set)
		{
			float from = 0;
			return Make(new Tweener(), t, duration, () => from = get(t.localPosition), e => t.localPosition = set(t.localPosition, from + (endValue - from) * e));
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			Vector3 from = Vector3.one;
			return Make(new Tweener(), t, duration, () => from = t.localScale, e => t.localScale = Between(from, Vector3.one * endValue, e));
		}

		// Shakes the scale with a decaying wave of vibrato swings, ending at the start scale.
		public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness)
		{
			Vector3 from = Vector3.one;
			// randomness is ignored here and the wave is the same every time, unlike DOTween,
			// which randomizes the shake.
			return Make(new Tweener(), t, duration, () => from = t.localScale,
				e => t.localScale = from + Vector3.one * (strength * (1 - e) * MathF.Sin(e * vibrato * 2 * MathF.PI)));
		}

		// numJumps arcs of jumpPower height on the way to endValue.
		public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			Vector3 from = Vector3.zero;
			int n = Math.Max(1, numJumps);
			// This stub returns a Tweener, unlike DOTween's DOLocalJump, which returns a Sequence.
			return Make(new Tweener(), t, duration, () => from = t.localPosition, e =>
			{
				float f = e * n - MathF.Floor(e * n);
				Vector3 p = Between(from, endValue, e);
				p.y += jumpPower * 4 * f * (1 - f);
				t.localPosition = p;
			});
		}

		// Along straight lines from the start position through the points, at an even speed.
		public static PathTween DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			List<Vector3> points = new List<Vector3>();
			PathTween tw = new PathTween { pathMode = pathMode };
			// pathType, resolution and gizmoColor are ignored here. In DOTween, gizmoColor colors
			// the path drawn in the editor.
			return Make(tw, t, duration, () =>
			{
				points.Add(t.position);
				points.AddRange(path);
			}, e =>
			{
				float total = 0;
				for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
				float along = total * e;
				for (int i = 1; i < points.Count; i++)
				{
					Vector3 a = points[i - 1], b = points[i];
					float len = Vector3.Distance(a, b);
					if (len <= 0) continue;
					if (along <= len || i == points.Count - 1)
					{
						t.position = Between(a, b, Math.Min(1f, along / len));
						if (tw.lookAt && pathMode != PathMode.Ignore)
							t.rotation = Quaternion.Euler(0, 0, MathF.Atan2(b.y - a.y, b.x - a.x) * 180 / MathF.PI);
						return;
					}
					along -= len;
				}
				t.position = points[points.Count - 1];
			});
		}
	}
}
