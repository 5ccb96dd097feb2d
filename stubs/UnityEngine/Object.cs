// Stand-in for the Unity engine (written for this project): objects, game objects and components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string mName;
		internal bool destroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		// A destroyed object counts as null, as the engine's objects do.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals compares references only, so a destroyed object does not equal null here, unlike
		/// Unity, whose Equals follows the same null rule as ==.
		/// </summary>
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		/// <summary>
		/// Marks the root of the target's hierarchy even when the target is a child; Unity applies
		/// this only to root objects and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			while (!ReferenceEquals(go.transform.parent, null))
				go = go.transform.parent.gameObject;
			go.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active;

		public GameObject(string name) : this(name, true) { }

		// A template (a loaded prefab) is inactive and lies outside the scene.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			active = inScene;
			transform = new Transform();
			transform.Attach(this);
			if (inScene)
				Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			if (value)
				Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(require.type) == null)
					AddComponent(require.type);
			Component c = AddRaw(componentType);
			Engine.Added(c);
			return c;
		}

		internal Component AddRaw(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.Attach(this);
			components.Add(c);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (c is T)
					found.Add((T)(object)c);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, includeInactive, found);
		}

		/// <summary>
		/// Matches whole names only; a name with slashes is not followed down a hierarchy path, as
		/// Unity's Find does.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		// Calls the method, public or not, on every component that has it.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour))
					continue;
				System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null)
					continue;
				received = true;
				Engine.Invoke(c, m, value);
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		GameObject mGameObject;

		internal void Attach(GameObject go) { mGameObject = go; }

		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 world = position;
				if (!ReferenceEquals(mParent, null))
					mParent.children.Remove(this);
				mParent = value;
				if (!ReferenceEquals(value, null))
					value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// World position is the sum of local positions up the parent chain and ignores each
			// parent's localScale, unlike Unity, where a parent's scale and rotation change a
			// child's world offset.
			get { return ReferenceEquals(mParent, null) ? localPosition : mParent.position + localPosition; }
			set { localPosition = ReferenceEquals(mParent, null) ? value : value - mParent.position; }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			IEnumerator routine = (IEnumerator)Engine.Invoke(this, Engine.FindMethod(GetType(), methodName), value);
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
	}

	public sealed class Coroutine
	{
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
