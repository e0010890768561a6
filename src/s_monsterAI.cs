/*
 * Drives a summoned monster that attacks "Human"-tagged objects within 5 units, and otherwise
 * stays with the "Player" object as its leader. Awake adds to the s_Counter count for its unit
 * name, and s_monsterDeath removes it. Each frame it picks a new target when the current one is
 * gone or has no HP. It heads back to the leader when more than 6 units away and hunts again once
 * within 3.5. The regrouping flag ties these steps to the timed refresh.
 */
using UnityEngine;

public class s_monsterAI : MonoBehaviour {

	public Collider[] myHumanEnemiescol;
	public GameObject[] myHumanEnemies;
	public bool regrouping;
	public GameObject leaderPos;
	public GameObject targetEnemy;
	public Vector3 targetPos;
	public NavMeshAgent myAgent;

	
	public float timer;
	public float timeCheck;

	private s_unit myUnit;

	// Use this for initialization
	void Awake () {

		leaderPos = GameObject.Find ("Player");

		myAgent = GetComponent<NavMeshAgent>();

		searchForEnemy ();
		targetRandomEnemy ();

		myUnit = GetComponent<s_unit>();
		// Counting here keeps the summon limits current between s_Counter's periodic recounts.
		if (myUnit.unitName == "Golem") 
		{
			s_Counter.golemValue++;
		}
		else if (myUnit.unitName == "Dragon")
		{
			s_Counter.dragonValue++;
		}
		if (myUnit.unitName == "Skeleton") 
		{
			s_Counter.skeletonValue++;
		}
			
	}
	
	void Start () {

	
	}

	// Update is called once per frame
	void Update () {

		if (targetEnemy == null || targetEnemy.GetComponent<s_unit>().HP <= 0)
		{
			regrouping = false;
			searchForEnemy();
			targetRandomEnemy();

		}

		if(targetEnemy != null)
		{
			if(Vector3.Distance(targetPos,targetEnemy.transform.position) <= 5.5f)
			{
				retargetEnemy();
			}
		}

		// Beyond 6 units, the leader's position overrides any enemy destination set above, unless
		// the timed refresh below resets it in the same frame.
		if(Vector3.Distance(this.transform.position,leaderPos.transform.position) > 6f)
		{
			retargetLeader();
			regrouping = true;
		}

		if (regrouping) 
		{
			if (Vector3.Distance (this.transform.position, leaderPos.transform.position) <= 3.5f)
			{
				regrouping = false;
				searchForEnemy();
				targetRandomEnemy();
			}
		}


		timer += Time.deltaTime;

		if(timer >= timeCheck)
		{
			timer = 0;
			// The timed refresh clears regrouping and points back at the target, even in the
			// middle of a regroup.
			regrouping = false;
			retargetEnemy();
			
		}

	}

	void searchForEnemy ()
	{
		myHumanEnemiescol = Physics.OverlapSphere (this.transform.position, 5);
		
		int myHumanEnemiescount = 0;
		for (int i = 0; i < myHumanEnemiescol.Length; i++) 
		{
			if (myHumanEnemiescol [i].transform.tag == "Human") 
			{
				myHumanEnemiescount++;
			}
		}
		
		myHumanEnemies = new GameObject[myHumanEnemiescount];
		myHumanEnemiescount = 0;
		

		for (int i = 0; i < myHumanEnemiescol.Length; i++) 
		{
			if (myHumanEnemiescol[i].transform.tag == "Human") 
			{
				myHumanEnemies [myHumanEnemiescount] = myHumanEnemiescol [i].gameObject;
				myHumanEnemiescount++;
			}
		}

		// With no humans nearby, the monster heads for the leader and is flagged as regrouping.
		if (myHumanEnemiescount == 0)
		{
			targetPos = leaderPos.transform.position;
			myAgent.SetDestination(targetPos);
			regrouping = true;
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

	void retargetLeader()
	{
		targetPos = leaderPos.transform.position;
		myAgent.SetDestination(targetPos);
	}
}
