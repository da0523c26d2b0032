// Stand-in for Unity's engine core (UnityEngine): objects, components, transforms, the life cycle
// messages and coroutines by method name. A plain stand-in with no rendering; EngineLoop drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int count;
		string objectName;
		internal bool destroyed;
		internal readonly int id = count++;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed;
		}

		// A destroyed object compares equal to null, as Unity's do.
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		// As in Unity, what the engine holds of a destroyed object can't be reached.
		internal void Alive()
		{
			if (destroyed)
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Unlike Unity, the object gets no OnDestroy message when it goes.
			if (!IsNull(obj))
				EngineLoop.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			while (go.transform.parent != null)
				go = go.transform.parent.gameObject;
			go.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		// Components of active, not destroyed objects, in creation order.
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched: asking for GameObject gives an empty array, where
			// Unity returns the active game objects.
			return EngineLoop.objects.Where(go => !go.destroyed && go.activeInHierarchy)
				.SelectMany(go => go.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			EngineLoop.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform == null || transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				HierarchyChanged(!was);
		}

		// Awake and OnEnable when the object comes alive in the hierarchy; OnDisable and the end of
		// its coroutines when it goes.
		internal void HierarchyChanged(bool on)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				if (on)
					behaviour.Wake();
				else if (behaviour.awoken)
				{
					EngineLoop.StopRoutines(r => r.owner == behaviour);
					if (behaviour.enabled)
						behaviour.Send("OnDisable");
				}
			}
			foreach (var child in transform.children.ToList())
			{
				if (child.gameObject.activeSelf)
					child.gameObject.HierarchyChanged(on);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			var component = (T)Activator.CreateInstance(typeof(T), true);
			component.owner = this;
			components.Add(component);
			if (activeInHierarchy && component is MonoBehaviour behaviour)
				behaviour.Wake();
			return component;
		}

		public T GetComponent<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			T found = GetComponent<T>();
			foreach (var child in transform.children)
			{
				if (found != null)
					break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { Alive(); return owner; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public bool CompareTag(string value)
		{
			// Any string is compared as it stands; Unity reports an error for a tag that isn't
			// defined.
			return gameObject.tag == value;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				var behaviour = this as MonoBehaviour;
				if (behaviour != null && behaviour.awoken && gameObject.activeInHierarchy)
					behaviour.Send(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal bool awoken, started;

		internal bool Running { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		// The most derived method of that name, at any visibility.
		static MethodInfo Find(Type type, string name, Func<MethodInfo, bool> match)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && match(m));
				if (method != null)
					return method;
			}
			return null;
		}

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (enabled)
				Send("OnEnable");
		}

		// Calls a message; as in Unity, an exception is logged and the frame goes on.
		internal void Send(string message, object argument = null)
		{
			MethodInfo method;
			var key = (GetType(), message);
			if (!messages.TryGetValue(key, out method))
				messages[key] = method = Find(GetType(), message, m => m.GetParameters().Length == (argument == null ? 0 : 1));
			if (method == null)
				return;
			try
			{
				method.Invoke(this, argument == null ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine(methodName, null);
		}

		public void StartCoroutine(string methodName, object value)
		{
			// Unlike Unity, which refuses with an error when the game object is inactive, this
			// starts the routine anyway.
			var method = Find(GetType(), methodName, m => typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && m.GetParameters().Length <= 1);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return;
			}
			var routine = new EngineLoop.Routine { owner = this, name = methodName };
			routine.body = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			EngineLoop.routines.Add(routine);
			EngineLoop.Resume(routine);
		}

		public void StopCoroutine(string methodName)
		{
			EngineLoop.StopRoutines(r => r.owner == this && r.name == methodName);
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopRoutines(r => r.owner == this);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			// The world position is only the sum of local positions up the chain: a parent's
			// rotation and scale are ignored, unlike Unity, and rotation is read and set as is,
			// not combined with the parent's.
			get { Alive(); return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { Alive(); localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Keeps the world position, as Unity's does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = world;
				if (was != gameObject.activeInHierarchy)
					gameObject.HierarchyChanged(!was);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Moves along the object's own rotated axes.
		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}
	}
}
