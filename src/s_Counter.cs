/*
 * Every timeInterval seconds, recounts the golems and dragons among objects tagged "Monster" and
 * writes both counts to UI text. s_Special checks these static counts against the limits before
 * summoning.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_Counter : MonoBehaviour {

	public static int skeletonValue;
	public static int skelLimit = 30;

	public static int golemValue;
	public static int golemLimit = 10;
	public Text golemText;

	public static int dragonValue;
	public static int dragonLimit = 1;
	public Text dragonText;

	private float timer;
	public float timeInterval = 2f;

	void Start () {
		ReloadCounterValues ();
		// The timer starts at the full interval because Start has just recounted.
		timer = timeInterval;
	}
	
	void Update () 
	{
		timer -= Time.deltaTime;
		if (timer <= 0)
		{
			ReloadCounterValues ();
			timer = timeInterval;
		}
	}

	public void ReloadCounterValues ()
	{
		// Only the golem and dragon counts are rebuilt here; skeletonValue is left as it is.
		golemValue = 0;
		dragonValue = 0;

		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
		if (monsters != null) 
		{
			foreach (GameObject m in monsters)
			{
				if (m.GetComponent<s_unit>() != null)
				{
					if (m.GetComponent<s_unit>().unitName == "Golem")
					{
						golemValue++;
					}
					else if (m.GetComponent<s_unit>().unitName == "Dragon")
					{
						dragonValue++;
					}
				}
			}
		}

		golemText.text = golemValue.ToString ();
		dragonText.text = dragonValue.ToString ();
	}

}
