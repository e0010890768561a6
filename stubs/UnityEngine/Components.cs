// A stand-in for the Unity engine, not Unity itself: colliders, bodies, agents, animators and sound
// as the scripts call them. No real physics, no path-finding, no sound device.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public float radius = 0.5f; // the stand-in's: every collider is a sphere
	}

	public class CharacterController : Collider
	{
		public void Move (Vector3 motion) { transform.position += motion; }
	}

	public class Collision
	{
		public Transform transform { get; internal set; }
	}

	public class Physics
	{
		// Enabled colliders on live objects whose position lies within the radius.
		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			var found = new List<Collider> ();
			foreach (var o in Engine.Live)
				foreach (var c in o.components)
					if (c is Collider collider && collider.enabled && Vector3.Distance (o.transform.position, position) <= radius)
						found.Add (collider);
			return found.ToArray ();
		}
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// An impulse on a body of mass 1.
		public void AddForce (Vector3 force, ForceMode mode) { velocity += force; }

		// Ground friction: the velocity dies away within about a second.
		internal override void Step (float dt)
		{
			transform.position += velocity * dt;
			velocity = velocity * System.Math.Max (0f, 1f - 5f * dt);
		}
	}

	// Walks its object straight toward the destination on X and Z.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		bool hasPath;

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		internal override void Step (float dt)
		{
			var way = destination - transform.position;
			way.y = 0f;
			if (hasPath)
				transform.position += way.magnitude <= speed * dt ? way : way.normalized * (speed * dt);
		}
	}

	public class NavMeshObstacle : Behaviour { }

	public class Animator : Behaviour
	{
		// The parameters set so far; made on first use, so that clones do not share them.
		public SortedDictionary<string, string> values;

		public void SetBool (string name, bool value) { (values ??= new SortedDictionary<string, string> ())[name] = value.ToString (); }
		public void SetTrigger (string name) { (values ??= new SortedDictionary<string, string> ())[name] = "set"; }
	}

	public class AudioSource : Behaviour
	{
		public bool playOnAwake = true;
		public float clipLength = 1f; // the stand-in's: how long its clip plays
		float played;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; played = 0f; }
		public void Stop () { isPlaying = false; }

		void Awake ()
		{
			if (playOnAwake)
				Play ();
		}

		internal override void Step (float dt)
		{
			if (isPlaying && (played += dt) >= clipLength)
				isPlaying = false;
		}
	}

	public class SpriteRenderer : Component { }

	public class Sprite : Object { }
}
