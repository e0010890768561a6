/*
 * Steers a warrior's NavMeshAgent toward a randomly chosen "Monster"-tagged object within 35
 * units. It searches again whenever the target is gone. Otherwise the destination is refreshed to
 * the target's current position every timeCheck seconds.
 */
using UnityEngine;

public class s_humanWarriorAI : MonoBehaviour {

	public Collider[] myHumanEnemiescol;
	public GameObject[] myHumanEnemies;
	public GameObject targetEnemy;
	public Vector3 targetPos;
	public NavMeshAgent myAgent; 

	public float timer;
	public float timeCheck; 
	// Use this for initialization
	void Awake () {
		myAgent = GetComponent<NavMeshAgent>();
		searchForEnemy();
		targetRandomEnemy();
	}
	
	void Start () {
	
	}

	void Update ()
	{
		if(targetEnemy == null)
		{
			searchForEnemy();
			targetRandomEnemy();

		}

		if(targetEnemy != null)
		{
			// After retargetEnemy, the stored point equals the target's position. So this
			// refreshes it every frame unless the target moves more than 7.5 units in between,
			// leaving that case to the timer.
			if(Vector3.Distance(targetPos,targetEnemy.transform.position) <= 7.5f)
			{
				retargetEnemy();
			}
		}

		timer += Time.deltaTime;

		if(timer >= timeCheck)
		{
			timer = 0;
			retargetEnemy();

		}

	}

	void searchForEnemy ()
	{
		// Monster colliders are gathered in two passes: count, then fill an exactly sized array.
		myHumanEnemiescol = Physics.OverlapSphere (this.transform.position, 35);
		
		int myHumanEnemiescount = 0;
		for (int i = 0; i < myHumanEnemiescol.Length; i++) 
		{
			if (myHumanEnemiescol [i].transform.tag == "Monster") 
			{
				myHumanEnemiescount++;
			}
		}
		
		myHumanEnemies = new GameObject[myHumanEnemiescount];
		myHumanEnemiescount = 0;
		

		for (int i = 0; i < myHumanEnemiescol.Length; i++) 
		{
			if (myHumanEnemiescol[i].transform.tag == "Monster") 
			{
				myHumanEnemies [myHumanEnemiescount] = myHumanEnemiescol [i].gameObject;
				myHumanEnemiescount++;
			}
		}
	}

	void targetRandomEnemy ()
	{
		if(myHumanEnemies.Length > 0)
		{
			int rndEnemy = Random.Range(0, myHumanEnemies.Length);
			targetEnemy = myHumanEnemies[rndEnemy];

			targetPos = targetEnemy.transform.position;
			myAgent.SetDestination(targetPos);
		}


	}

	void retargetEnemy ()
	{
		if(targetEnemy != null)
		{
			targetPos = targetEnemy.transform.position;
			myAgent.SetDestination(targetPos);
		}
	}
}
