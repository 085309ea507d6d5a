// Stand-in for Unity's player loop: the host's side of the UnityEngine stand-in, which no script
// calls. Levels are built in code, as no scene files exist.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<string> Buttons = new List<string>();
		public static List<string> Log = new List<string>();

		internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static string level, click;
		internal static double now;
		internal static int frames;

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator run;
			public double at;
			public int frame;
		}

		public static void AddLevel(string name, Action build) { levels[name] = build; }

		public static void Click(string text) { click = text; }

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / 0.1); i++)
				Frame(0.1f);
		}

		public static void Frame(float deltaTime)
		{
			frames++;
			now += deltaTime * Time.timeScale;
			Time.time = (float)now;
			foreach (MonoBehaviour b in Scripts())
			{
				bool active = b.gameObject.activeInHierarchy;
				if (active && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
				if ((active && b && b.enabled) != b.live)
				{
					b.live = !b.live;
					Call(b, b.live ? "OnEnable" : "OnDisable");
				}
			}
			foreach (MonoBehaviour b in Scripts().Where(s => s.live && !s.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in Scripts().Where(s => s.live))
				Call(b, "Update");
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.frame < frames && r.at <= now + 1e-4)
					Step(r);
			Buttons.Clear();
			// OnGUI runs once a frame here, and a Click is seen by that one pass only. Unity calls
			// OnGUI more than once a frame, for layout and for each event.
			foreach (MonoBehaviour b in Scripts().Where(s => s.live))
				Call(b, "OnGUI");
			click = null;
			if (level != null)
			{
				string name = level;
				level = null;
				foreach (GameObject g in objects.Where(o => !o.kept).ToArray())
					Destroy(g);
				levels[name]();
			}
		}

		// Destroys every object, kept ones too, and forgets the levels: a fresh start for the host.
		public static void Clear()
		{
			foreach (GameObject g in objects.ToArray())
				Destroy(g);
			levels.Clear();
			Log.Clear();
			level = null;
			now = Time.time = 0;
			Time.timeScale = 1;
		}

		static MonoBehaviour[] Scripts() { return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray(); }

		internal static void Destroy(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
			{
				if (b.live)
					Call(b, "OnDisable");
				if (b.awoken)
					Call(b, "OnDestroy");
			}
			foreach (Component c in g.components)
				c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
			routines.RemoveAll(r => r.owner.gameObject == g);
		}

		// A message is found by name, private or public; Missing.Value means no such method.
		internal static object Call(MonoBehaviour b, string message)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// An exception from a script leaves Frame and stops the host, where Unity would log it
			// and go on.
			return m == null ? Missing.Value : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void Step(Routine r)
		{
			if (r.run == null)
			{
				routines.Remove(r);
				Call(r.owner, r.name);
			}
			else if (!r.run.MoveNext())
				routines.Remove(r);
			else
			{
				WaitForSeconds wait = r.run.Current as WaitForSeconds;
				r.at = now + (wait == null ? 0 : wait.seconds);
				r.frame = frames;
			}
		}
	}
}
