/*
 * Handles a human being hit by a "Monster"-tagged object. It plays a random sound, takes damage by
 * the attacker's unit name, is knocked back, hits back by its own type, then checks for death.
 * rdie is the collision death path and pays chaos by human type; die, called by the Undead spell,
 * pays none. Both paths leave a skeleton while the skeleton count is under its limit, then destroy
 * the human.
 */
using UnityEngine;

public class s_humanCol : MonoBehaviour {

	public s_unit myUnit;
	public GameObject obj_Skeleton;
	public GameObject[] sfx_list;
	public GameObject sfx_death;

	private Animator anim;

	// Use this for initialization
	void Awake () {
		myUnit = GetComponent<s_unit>();
		anim = GetComponentInChildren<Animator> ();
	}
	
	void Start () {
	
	}

	void Update()
	{
		
	}
	void OnCollisionEnter (Collision other)
	{
		if (other.transform.tag == "Monster")
		{
			int sfxChoice = Random.Range (0, sfx_list.Length);

			Instantiate (sfx_list [sfxChoice], this.transform.position, Quaternion.identity);

			if (other.transform.GetComponent<s_unit>().unitName == "Skeleton")
			{
				myUnit.HP -= 1;
			}
			if (other.transform.GetComponent<s_unit>().unitName == "Golem")
			{
				myUnit.HP -= 2;
			}
			if (other.transform.GetComponent<s_unit>().unitName == "Dragon")
			{
				myUnit.HP -= 3;
			}
			// A DemonLord hit also takes one point from the shared chaos bar.
			if (other.transform.GetComponent<s_unit>().unitName == "DemonLord")
			{
				myUnit.HP -= 1;
				s_chaosBar.chaos -= 1;
			}

			GetComponent<Rigidbody>().AddForce(30 * (this.transform.position - other.transform.position).normalized, ForceMode.Impulse);
			// Return damage stacks: any non-Villager deals 1, so a Knight deals 6 in total and a
			// Warrior 4. A DemonLord takes none.
			if (myUnit.unitName != "Villager" && other.transform.GetComponent<s_unit>().unitName != "DemonLord")
			{
				other.transform.GetComponent<s_unit>().HP -= 1;
			}
			if (myUnit.unitName == "Knight" && other.transform.GetComponent<s_unit>().unitName != "DemonLord")
			{
				other.transform.GetComponent<s_unit>().HP -= 5;
			}
			if (myUnit.unitName == "Warrior" && other.transform.GetComponent<s_unit>().unitName != "DemonLord")
			{
				other.transform.GetComponent<s_unit>().HP -= 3;
			}
			if (other.transform.GetComponent<s_unit>() != null)
			{
				if (other.transform.GetComponent<s_unit>().unitName == "Skeleton")
				{
					other.transform.GetComponent<Rigidbody>().AddForce(30 * (other.transform.position - this.transform.position).normalized, ForceMode.Impulse);
				}
			}


			if (myUnit.unitName == "Villager")
			{
				GetComponent<s_humanVillagerAI>().selectRandomDirection();
			}

			anim.SetTrigger("Atk");
			// Death is checked after all damage and knockback, so one collision can both hit back
			// and kill.
			this.rdie ();
		}
	}

	public void rdie ()
	{
		if (myUnit.HP <= 0)
		{
			if (myUnit.unitName == "Villager")
			{
				s_chaosBar.chaos += 5f;
			}
			if (myUnit.unitName == "Warrior")
			{
				s_chaosBar.chaos += 10f;
			}
			if (myUnit.unitName == "Knight")
			{
				s_chaosBar.chaos += 15f;
			}
			// The skeleton is only spawned under the limit, but the human is destroyed either way.
			if (s_Counter.skeletonValue < s_Counter.skelLimit)
			{
				Instantiate (sfx_death, this.transform.position, Quaternion.identity);
				Instantiate (obj_Skeleton, this.transform.position, Quaternion.identity);
			}
			Destroy (this.gameObject);
		}
	}
	public void die ()
	{
		if (myUnit.HP <= 0)
		{
			if (s_Counter.skeletonValue < s_Counter.skelLimit)
			{
				Instantiate (sfx_death, this.transform.position, Quaternion.identity);
				Instantiate (obj_Skeleton, this.transform.position, Quaternion.identity);
			}
			Destroy (this.gameObject);
		}
	}
}
