/*
 * Spawns a random prefab at this building's position plus an offset at random intervals, but only
 * while its s_unit HP is above zero. Each new interval is drawn between minTime and maxTime.
 */
using UnityEngine;

public class s_BldgInstate : MonoBehaviour {

	public s_unit myUnit;


	[SerializeField]
	private GameObject[] objectsToInstantiate;

	public float timer;
	private float timeCheck;

	[SerializeField]
	private float minTime = 2f;

	[SerializeField]
	private float maxTime = 10f;

	[SerializeField]
	private Vector3 instantiateOffset;


	void Start () {
		randomizeTime ();
		myUnit = GetComponent<s_unit> ();
	}
	
	// Update is called once per frame
	void Update () {

		if(myUnit.HP > 0)
		{

		timer += Time.deltaTime;
		if (timer >= timeCheck) 
		{
			timer = 0f;
			InstantiateObject ();
			randomizeTime ();
		}
		}
		else
		{
			// Holding the timer at the threshold means the first frame with HP above zero again
			// spawns at once.
			timer = timeCheck;
		}
		
	}

	void randomizeTime ()
	{
		timeCheck = Random.Range (minTime, maxTime); 
	}

	void InstantiateObject ()
	{
		// Random.Range with int arguments excludes the upper bound, so three prefabs give index 0,
		// 1 or 2.
		int randomObj = Random.Range (0, objectsToInstantiate.Length);

		Instantiate (objectsToInstantiate [randomObj], this.transform.position + instantiateOffset, Quaternion.identity);


	}
}
