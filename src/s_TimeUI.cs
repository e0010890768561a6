using UnityEngine;
using UnityEngine.UI;

public class s_TimeUI : MonoBehaviour {

	private Text timeText;
	private string timeString;
	private float time;

	private float startTime;

	void Start () {
		timeText = GetComponent<Text> ();
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Time.time counts from game start; less startTime, the clock counts from this level's start.
		time = Time.time - startTime;

		int minutes = (int)(time / 60f);
		int seconds = (int)(time % 60f);

		// For example, 125.4 seconds shows as 02:05.
		timeString = string.Format ("{0:00}:{1:00}", minutes, seconds); 
		timeText.text = timeString;
	}
}
