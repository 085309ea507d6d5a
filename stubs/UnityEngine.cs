// Stand-in for Unity 4's UnityEngine, as the game's scripts call it: no renderer, no physics
// engine, no scenes. Engine (Engine.cs) plays the player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.kept = true;
		}

		/// <summary>
		/// Destroys at once and takes only a GameObject, so a component throws
		/// InvalidCastException. Unity's Destroy waits until after the current Update loop and can
		/// remove a single component.
		/// </summary>
		public static void Destroy(Object obj) { Engine.Destroy((GameObject)obj); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true, kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value) { active = value; }

		/// <summary>
		/// No Awake here: the new script wakes in the next Engine.Frame, while Unity calls Awake
		/// inside AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Call(b, methodName) != System.Reflection.Missing.Value;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public void StartCoroutine(string methodName)
		{
			Engine.Routine r = new Engine.Routine { owner = this, name = methodName, run = (System.Collections.IEnumerator)Engine.Call(this, methodName) };
			Engine.routines.Add(r);
			Engine.Step(r);
		}

		public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(r => r.owner == this && r.run != null && r.name == methodName); }

		public void Invoke(string methodName, float time)
		{
			Engine.routines.Add(new Engine.Routine { owner = this, name = methodName, at = Engine.now + time, frame = Engine.frames });
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;

		/// <summary>
		/// Velocity changes at once by force / mass along world axes. Unity applies the force in
		/// local axes over a physics step.
		/// </summary>
		public void AddRelativeForce(Vector3 force)
		{
			if (!isKinematic)
				velocity = velocity + force * (1 / mass);
		}

		// Pushes away from position, fading to nothing at radius; the upward lift is left out.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > 0 && distance < explosionRadius)
				AddRelativeForce(away * (explosionForce * (1 - distance / explosionRadius) / distance));
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; floats.TryGetValue(propertyName, out f); return f; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true for good here; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class GUISkin : Object { }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class GUI
	{
		public static GUISkin skin;

		/// <summary>
		/// position is ignored; only the text is recorded and matched against the click.
		/// </summary>
		public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
	}

	public static class GUILayout
	{
		public static bool Button(string text)
		{
			Engine.Buttons.Add(text);
			return text == Engine.click;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size here; Unity reports the real screen.
		/// </summary>
		public static int width = 1000, height = 800;
	}

	public static class Time
	{
		public static float time, timeScale = 1;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			if (Engine.levels.ContainsKey(name))
				Engine.level = name;
			else
				Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}
	}

	// Kept in a file beside the running program: read once, written at each SetInt.
	public static class PlayerPrefs
	{
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values()
		{
			if (values == null)
				values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
			return values;
		}

		public static int GetInt(string key) { int v; Values().TryGetValue(key, out v); return v; }

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
			Engine.Log.Add(message + "");
		}
	}
}
