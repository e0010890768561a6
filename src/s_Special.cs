/*
 * Carries out the chaos-costing actions triggered by s_GameButtons: timed haste, two spells on
 * "Human"-tagged colliders within 10 units of the player, and golem or dragon summons capped by
 * the s_Counter limits. Each action subtracts its cost from s_chaosBar.chaos. The timer,
 * timeActive and locked fields, shared by Update, Haste and Lock, keep the haste boost applied and
 * bar spells while it lasts.
 */
using UnityEngine;

public class s_Special : MonoBehaviour {
	public enum specials {Explosion, Undead, Haste};

	private float timer;
	private bool timeActive;
	private bool locked;

	private s_playerMove playerMove;
	public GameObject obj_player;
	private float hasteSpeed;

	public float undeadCost = 10f;
	public GameObject obj_Skeleton;
	public GameObject obj_UndeadFX;

	public GameObject obj_ExplosionFX;

	private GameObject[] humans;
	public float explosionCost;
	public float hasteCost;
	public float golemCost;
	public float dragonCost;

	public Transform SummonPosition;

	public GameObject obj_Golem;
	public GameObject obj_Dragon;


	/// <summary>
	/// Records which timed spell Update maintains; only Haste sets it.
	/// </summary>
	private specials spellType;

	void Start () {
		playerMove = GameObject.Find("Player").GetComponent<s_playerMove>();
		obj_player = GameObject.Find ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		// While haste runs, the boosted speed is rewritten every frame, overriding other changes
		// to moveSpeed until the timer ends.
		if (timeActive && timer > 0) 
		{
			timer -= Time.deltaTime;
			if (timer <= 0) 
			{
				timeActive = false;
			}

			if (spellType == specials.Haste) 
			{
				playerMove.moveSpeed = hasteSpeed;
			}
		} 
		else if(timeActive == false && locked)
		{
			if (spellType == specials.Haste) 
			{
				// Once the timer has ended and the lock is still set, this takes the +3 back off.
				// Clearing locked just after stops it from being subtracted again.
				playerMove.moveSpeed -= 3f;
			}
			locked = false;
		}

	}

	/// <summary>
	/// Matches the exact names used by s_GameButtons. Any other string logs an error and returns a
	/// cost of 0.
	/// </summary>
	public float FindCost (string costToFind)
	{
		if (costToFind == "Explosion") 
		{
			return explosionCost;
		}
		else if (costToFind == "Undead") 
		{
			return undeadCost;
		}
		else if (costToFind == "Haste") 
		{
			return hasteCost;
		}
		else if (costToFind == "Golem") 
		{
			return golemCost;
		}
		else if (costToFind == "Dragon") 
		{
			return dragonCost;
		}
		else
		{
			Debug.LogError ("FindCost: Not a valid costToFind");
			return 0f;
		}
	}

	public void Lock ()
	{
		if (locked == false) 
		{
			locked = true;
		}
	}

	public void Haste ()
	{
		if (locked == false) 
		{
			timer = 5f;
			timeActive = true;
			spellType = specials.Haste;
			s_chaosBar.chaos -= hasteCost;
			// hasteSpeed is fixed at cast time: a moveSpeed of 6 gives 9 for the next 5 seconds.
			hasteSpeed = playerMove.moveSpeed + 3f;
		}

	}

	public void Undead ()
	{
		if (locked == false) 
		{
			s_chaosBar.chaos -= undeadCost;
			Instantiate(obj_UndeadFX, obj_player.transform.position, obj_UndeadFX.transform.rotation);
			Collider[] _humanEnemies = Physics.OverlapSphere (obj_player.transform.position, 10);
			
			// Tagged colliders are counted first so the array can be sized exactly, then filled in
			// a second pass.
			int myHumanEnemiescount = 0;
			for (int i = 0; i < _humanEnemies.Length; i++) {
				if (_humanEnemies [i].transform.tag == "Human") {
					myHumanEnemiescount++;
				}
			}
			
			humans = new GameObject[myHumanEnemiescount];
			Debug.Log (myHumanEnemiescount.ToString ());
			myHumanEnemiescount = 0;
			
			
			for (int i = 0; i < _humanEnemies.Length; i++) {
				if (_humanEnemies [i].transform.tag == "Human") {
					humans [myHumanEnemiescount] = _humanEnemies [i].gameObject;
					// HP is zeroed first because die only acts when HP is at or below zero.
					humans [myHumanEnemiescount].GetComponent<s_unit> ().HP = 0;
					humans[myHumanEnemiescount].GetComponent<s_humanCol>().die();
					myHumanEnemiescount++;
				}
			}
		}
	}

	public void Explosion ()
	{
		if (locked == false) 
		{
			s_chaosBar.chaos -= explosionCost;
			Instantiate(obj_ExplosionFX, obj_player.transform.position, obj_ExplosionFX.transform.rotation);
			Collider[] _humanEnemies = Physics.OverlapSphere (obj_player.transform.position, 10);
			
			int myHumanEnemiescount = 0;
			for (int i = 0; i < _humanEnemies.Length; i++) {
				if (_humanEnemies [i].transform.tag == "Human") {
					myHumanEnemiescount++;
				}
			}
			
			humans = new GameObject[myHumanEnemiescount];
			Debug.Log (myHumanEnemiescount.ToString ());
			myHumanEnemiescount = 0;
			
			
			for (int i = 0; i < _humanEnemies.Length; i++) {
				if (_humanEnemies [i].transform.tag == "Human") {
					humans [myHumanEnemiescount] = _humanEnemies [i].gameObject;
					humans [myHumanEnemiescount].GetComponent<s_unit> ().HP = 0;
					// Explosion destroys the humans directly, so unlike Undead it leaves no
					// skeleton.
					Destroy (humans[myHumanEnemiescount].gameObject);
					myHumanEnemiescount++;
				}
			}
		}
	}

	public void summonGolem ()
	{
		// The summon is skipped, with no chaos spent, once the golem count reaches golemLimit.
		if (s_Counter.golemValue < s_Counter.golemLimit) 
		{
			s_chaosBar.chaos -= golemCost;
			Instantiate (obj_Golem, SummonPosition.position, Quaternion.identity);
		}
	}

	public void summonDragon ()
	{
		if (s_Counter.dragonValue < s_Counter.dragonLimit) 
		{
			s_chaosBar.chaos -= dragonCost;
			Instantiate (obj_Dragon, SummonPosition.position, Quaternion.identity); 
		}
	}
}
