// Stand-in for the Unity engine (written for this project): the player loop, coroutines and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator body;
			public Coroutine handle = new Coroutine();
			public Coroutine waitFor;
			public float resumeAt;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static string pendingScene;
		static bool building;
		static int frameCount;

		// Registers what a scene holds: the builder makes its objects when the scene loads.
		public static void RegisterScene(string sceneName, System.Action builder) { builders[sceneName] = builder; }

		// Runs one frame: Start for new behaviours, Update, coroutines, then the frame's destroys and scene loads.
		public static void RunFrame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started || !Runs(b))
					continue;
				b.started = true;
				IEnumerator start = Invoke(b, FindMethod(b.GetType(), "Start"), null) as IEnumerator;
				if (start != null)
					StartCoroutine(b, start, null);
			}
			// Only Update runs each frame here. Unity also calls LateUpdate after all Updates, and
			// FixedUpdate on its own timestep; this stub calls neither.
			foreach (MonoBehaviour b in behaviours)
				if (b.started && Runs(b))
					Invoke(b, FindMethod(b.GetType(), "Update"), null);
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r))
					continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					Stop(r);
				else if (r.frame < frameCount && Time.time >= r.resumeAt && (r.waitFor == null || r.waitFor.done))
					Advance(r);
			}
			EndOfFrame();
		}

		// Destroys every object, kept ones too, and forgets what is queued: a fresh start.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (ReferenceEquals(go.transform.parent, null))
					DestroyNow(go);
			routines.Clear();
			destroyQueue.Clear();
			pendingAwake.Clear();
			pendingScene = null;
			Time.time = 0f;
			AndroidJavaObject.CallLog.Clear();
		}

		internal static void LoadScene(string sceneName) { pendingScene = sceneName; }

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0 || pendingScene != null)
			{
				foreach (Object o in destroyQueue.ToArray())
					DestroyNow(o);
				destroyQueue.Clear();
				if (pendingScene == null)
					continue;
				string sceneName = pendingScene;
				pendingScene = null;
				if (!builders.ContainsKey(sceneName))
				{
					Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
					continue;
				}
				foreach (GameObject go in objects.ToArray())
					if (ReferenceEquals(go.transform.parent, null) && !go.keep)
						DestroyNow(go);
				building = true;
				builders[sceneName]();
				building = false;
				foreach (Component c in pendingAwake.ToArray())
					Wake(c);
				pendingAwake.Clear();
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Added(Component c)
		{
			if (building)
				pendingAwake.Add(c);
			else
				Wake(c);
		}

		internal static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Wake(c);
			foreach (Transform child in go.transform.children.ToArray())
				Wake(child.gameObject);
		}

		static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (building || ReferenceEquals(b, null) || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy || !objects.Contains(b.gameObject))
				return;
			b.awoken = true;
			// Only Awake is called. Unity calls OnEnable right after Awake for an enabled
			// behaviour, which this method does not do.
			Invoke(b, FindMethod(b.GetType(), "Awake"), null);
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null))
				destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (ReferenceEquals(go, null))
			{
				Component c = (Component)obj;
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c);
			go.destroyed = true;
			go.transform.destroyed = true;
			objects.Remove(go);
			if (!ReferenceEquals(go.transform.parent, null))
				go.transform.parent.children.Remove(go.transform);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (!ReferenceEquals(b, null) && b.awoken)
				Invoke(b, FindMethod(b.GetType(), "OnDestroy"), null);
			c.destroyed = true;
		}

		// A new active copy: the same component types with their serialized fields, then Awake.
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			// Unity's clone keeps the rotation and the child objects. This copies only position
			// and scale, plus the object's own components.
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				CopyFields(c, copy.AddRaw(c.GetType()));
			foreach (Component c in copy.components.ToArray())
				Added(c);
			if (original is GameObject)
				return copy;
			return copy.components[source.components.IndexOf((Component)original)];
		}

		static void CopyFields(Component from, Component to)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
						f.SetValue(to, f.GetValue(from));
		}

		// A template for a loaded prefab or a placeholder: inactive, outside the scene.
		internal static GameObject Template(string name) { return new GameObject(name, false); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string method)
		{
			Routine r = new Routine { owner = owner, body = body, method = method };
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Routine r in routines.ToArray())
				if (ReferenceEquals(r.owner, owner) && r.method == method)
					Stop(r);
		}

		static void Stop(Routine r)
		{
			routines.Remove(r);
			r.handle.done = true;
		}

		static void Advance(Routine r)
		{
			bool more = false;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			if (!more)
			{
				Stop(r);
				return;
			}
			r.frame = frameCount;
			r.waitFor = null;
			r.resumeAt = 0f;
			object yielded = r.body.Current;
			if (yielded is WaitForSeconds)
				r.resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
			else if (yielded is Coroutine)
				r.waitFor = (Coroutine)yielded;
			else if (yielded is IEnumerator)
				r.waitFor = StartCoroutine(r.owner, (IEnumerator)yielded, null);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
						return m;
			return null;
		}

		// Calls a script's method as the engine does: with the value when it takes one, and an
		// exception is logged, not passed on.
		internal static object Invoke(object target, MethodInfo method, object value)
		{
			if (method == null)
				return null;
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}
	}
}
