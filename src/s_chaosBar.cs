/*
 * Holds the shared chaos value, which s_Special spends. It starts at 50, can drain over time, is
 * capped at 100 and loads "GameOver" below 0. The slider mirrors it each frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class s_chaosBar : MonoBehaviour {

	public static float chaos;

	private Slider cSlider;

	[SerializeField]
	private bool decreasing;

	[SerializeField]
	private bool testingMode;

	public float timeMultiplier = 1f;

	// Use this for initialization
	void Start () {
		chaos = 50f;
		cSlider = GetComponent<Slider>();
		cSlider.value = chaos;
	}
	
	// Update is called once per frame
	void Update () {

		if (decreasing) 
		{
			// With timeMultiplier 1, chaos drains by one per second.
			chaos -= Time.deltaTime * timeMultiplier;
		}



		if (testingMode && Input.GetKeyDown(KeyCode.Z))
		{
			AddChaos (5f);
		}


		//clamp
		if (chaos > 100f) 
		{
			chaos = 100f;
		}
		else if (chaos < 0f)
		{
			Application.LoadLevel ("GameOver");
		}

		cSlider.value = chaos;
		
	}

	public void AddChaos (float chaosValue)
	{
		chaos += chaosValue;
	}
}
