// Stand-in for the Unity engine (written for this project): values, time, logging, scenes and the
// built-in components the game's scripts use.
using System;
using System.IO;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
	}

	public static class Mathf
	{
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Only prints the clip name: nothing plays, and unlike Unity's Play, which returns whether
		/// the clip started, nothing is returned.
		/// </summary>
		public void Play(string animation) { Console.WriteLine("[Animation " + name + "] " + animation); }
	}

	public class AudioClip : Object { }

	// Prints what starts and stops playing, by clip name.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;

		/// <summary>
		/// Only prints; with no clip set this throws on clip.name, whereas Unity's Play just plays
		/// nothing.
		/// </summary>
		public void Play()
		{
			Console.WriteLine("[Audio] play " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			Console.WriteLine("[Audio] stop " + clip.name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("[Audio] play " + clip.name + " once"); }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the first enabled camera on an active object, in scene order, with no check of
		/// the MainCamera tag that Unity's Camera.main requires.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled && go.activeInHierarchy)
						return c;
				}
				return null;
			}
		}
	}

	// Looks in the Resources folder beside the running program. What is asked for and not there is
	// missing art: a blank placeholder named after its path.
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if ((systemTypeInstance == null || systemTypeInstance == typeof(TextAsset)) && File.Exists(file + ".txt"))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
			GameObject template;
			if (File.Exists(file + ".prefab"))
			{
				template = Engine.Template(Path.GetFileName(path));
				foreach (string line in File.ReadAllLines(file + ".prefab"))
					if (line.Trim().Length > 0)
						template.AddRaw(FindType(line.Trim()));
			}
			else if (systemTypeInstance == null)
				return null;
			else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
				template = Engine.Template(path);
			else
			{
				Object placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
				placeholder.name = path;
				return placeholder;
			}
			if (systemTypeInstance == null)
				return template;
			return template.GetComponent(systemTypeInstance) ?? template.AddRaw(systemTypeInstance);
		}

		static Type FindType(string typeName)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(typeName);
				if (t != null)
					return t;
			}
			throw new TypeLoadException(typeName);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
