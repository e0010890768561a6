// A stand-in for the Unity engine, not Unity itself: the UI parts that the scripts use.
namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text; }

	public class Slider : Behaviour { public float value; }

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent ();

		// The event system's click: the listeners run only while the button is interactable.
		public bool Click ()
		{
			if (interactable)
				onClick.Invoke ();
			return interactable;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener (UnityAction call) { calls += call; }
		public void Invoke () { calls?.Invoke (); }
	}
}
