/*
 * Sends a villager's NavMeshAgent to random points. A new point is picked every 10 seconds, on
 * arrival within 2.5 units, or when s_humanCol calls after a hit.
 */
using UnityEngine;

public class s_humanVillagerAI : MonoBehaviour {

	public Vector3 targetPos;
	public NavMeshAgent myAgent;

	public float timer;
	public float timeCheck;

	public Vector3 direction;
	// Use this for initialization
	void Awake () {
		myAgent = GetComponent<NavMeshAgent>();
		selectRandomDirection();
	}
	
	void Start () {
	
	}

	void Update ()
	{
		timer += Time.deltaTime;

		if (timer >= 10f)
		{
			timer = 0;
			selectRandomDirection();
		}
	

		if (Vector3.Distance (targetPos, this.transform.position) < 2.5f) 
		{
			selectRandomDirection ();
			timer = 0;
		}
		
	}

	public void selectRandomDirection ()
	{
		timer = 0;

		direction = Vector3.zero;
		Vector2 randVector = Random.insideUnitCircle;

		direction.x = randVector.x;
		direction.z = randVector.y;

		float randMag = Random.Range (10, 100);

		// Points are taken around the world origin, not the villager. A sample of (0.3, 0.4)
		// scaled by 50 gives (15, 0, 20); the int Random.Range returns 10 to 99.
		targetPos =  randMag * direction;

		myAgent.SetDestination (targetPos);



	}
}
