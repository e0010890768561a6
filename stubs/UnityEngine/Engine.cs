// A stand-in for the Unity engine, not Unity itself: only the members that the game's scripts call,
// and the engine's part of a frame. No rendering, no real physics, no sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed, toDestroy;

		// As in Unity, a destroyed object compares equal to null.
		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b) { return IsNull (a) ? IsNull (b) : (object)a == (object)b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals (o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		// Clones the object with its tag and components (fields copied), places it and wakes it at once.
		// Prefabs are kept as inactive objects; a clone is active.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var clone = new GameObject (source.name + "(Clone)") { tag = source.tag };
			foreach (var c in source.components.Where (c => !(c is Transform))) {
				var copy = (Component)c.MemberwiseClone ();
				copy.gameObject = clone;
				clone.components.Add (copy);
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var b in clone.components.OfType<Behaviour> ().ToList ())
				Engine.Awake (b);
			return clone;
		}

		// The object leaves the scene at the end of the frame.
		public static void Destroy (Object obj) { obj.toDestroy = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public void SetActive (bool value) { activeSelf = value; }
		public static GameObject Find (string name) { return Engine.Live.FirstOrDefault (o => o.name == name); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Live.Where (o => o.tag == tag).ToArray (); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		// The stand-in keeps no hierarchy: it looks on the object itself.
		public T GetComponentInChildren<T> () { return gameObject.GetComponent<T> (); }
		// The engine's work on this component after the scripts' Update (movement, sound).
		internal virtual void Step (float dt) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine) { Engine.Run (new Engine.Routine { owner = this, body = routine }); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public void Rotate (Vector3 eulers)
		{
			var e = rotation.eulerAngles + eulers;
			rotation.eulerAngles = new Vector3 (e.x % 360f, e.y % 360f, e.z % 360f);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
		public static void LogError (object message) { Console.Error.WriteLine ("Error: " + message); }
	}

	public static class Random
	{
		static System.Random random = new System.Random (0);
		public static int seed { set { random = new System.Random (value); } }
		public static int Range (int min, int max) { return random.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
		public static Vector2 insideUnitCircle {
			get {
				float angle = Range (0f, 2f * MathF.PI), r = MathF.Sqrt (Range (0f, 1f));
				return new Vector2 (r * MathF.Cos (angle), r * MathF.Sin (angle));
			}
		}
	}

	public enum KeyCode { Z }

	// Set by the host; a pressed key or button is held for one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		internal static readonly HashSet<string> pressed = new HashSet<string> ();
		public static void Press (string name) { pressed.Add (name); }
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static bool GetKeyDown (KeyCode key) { return pressed.Contains (key.ToString ()); }
		public static bool GetButton (string name) { return pressed.Contains (name); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// Done at the end of the frame; an unknown name logs an error and nothing changes.
		public static void LoadLevel (string name)
		{
			if (Engine.levels.ContainsKey (name))
				Engine.levelToLoad = name;
			else
				Debug.LogError ("Level '" + name + "' is not in the build");
		}

		public static void Quit () { Engine.quit = true; }
	}

	// The stand-in's own hook for the host (Unity's player): the scenes it builds, and the frame loop.
	public static class Engine
	{
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static bool quit;
		internal static string levelToLoad;
		static readonly List<Routine> routines = new List<Routine> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float at; }

		internal static IEnumerable<GameObject> Live { get { return objects.Where (o => o.activeSelf); } }
		static List<T> All<T> () { return Live.SelectMany (o => o.components).OfType<T> ().ToList (); }

		// Builds the named scene in place of the current one.
		public static void Load (string name)
		{
			foreach (var o in objects)
				Remove (o);
			objects.Clear ();
			routines.Clear ();
			contacts.Clear ();
			Application.loadedLevelName = name;
			levels[name] ();
		}

		public static void Frame (float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (var b in All<Behaviour> ())
				Awake (b);
			foreach (var b in All<Behaviour> ().Where (b => !b.started && b.enabled)) {
				b.started = true;
				Send (b, "Start");
			}
			foreach (var b in All<Behaviour> ().Where (b => b.started && b.enabled))
				Send (b, "Update");
			foreach (var r in routines.ToList ())
				if (r.owner == null)
					routines.Remove (r);
				else if (Time.time >= r.at)
					Run (r);

			foreach (var c in All<Component> ())
				c.Step (dt);
			Touch ();

			foreach (var o in objects.Where (o => o.toDestroy).ToList ()) {
				Remove (o);
				objects.Remove (o);
			}
			if (levelToLoad != null) {
				Load (levelToLoad);
				levelToLoad = null;
			}
			Input.pressed.Clear ();
		}

		// Two enabled colliders that start to touch send OnCollisionEnter to both objects, once a contact.
		static void Touch ()
		{
			var colliders = All<Collider> ().Where (c => c.enabled).ToList ();
			var touching = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (Vector3.Distance (a.transform.position, b.transform.position) >= a.radius + b.radius)
						continue;
					touching.Add ((a, b));
					if (contacts.Contains ((a, b)))
						continue;
					Collide (a, b);
					Collide (b, a);
				}
			contacts = touching;
		}

		static void Collide (Collider self, Collider other)
		{
			foreach (var s in self.gameObject.components.OfType<Behaviour> ().ToList ())
				Send (s, "OnCollisionEnter", new Collision { transform = other.transform });
		}

		static void Remove (GameObject o)
		{
			o.destroyed = true;
			foreach (var c in o.components)
				c.destroyed = true;
		}

		internal static void Awake (Behaviour b)
		{
			if (!b.awoken) {
				b.awoken = true;
				Send (b, "Awake");
			}
		}

		// Runs a coroutine to its next yield; a WaitForSeconds sets when it resumes.
		internal static void Run (Routine r)
		{
			routines.Remove (r);
			if (r.body.MoveNext ()) {
				var wait = r.body.Current as WaitForSeconds;
				r.at = Time.time + (wait == null ? 0f : wait.seconds);
				routines.Add (r);
			}
		}

		// Sends a message to a behaviour, private methods included; as in Unity, an exception is logged
		// and the frame goes on.
		static void Send (Behaviour b, string message, params object[] args)
		{
			var key = (b.GetType (), message);
			MethodInfo method;
			if (!methods.TryGetValue (key, out method))
				methods[key] = method = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				if (method != null)
					method.Invoke (b, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}
	}
}
