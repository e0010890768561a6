/*
 * Once its s_unit HP is zero or below, this removes the s_Counter count that s_monsterAI added for
 * its unit name. It then spawns a death effect and destroys the monster.
 */
using UnityEngine;

public class s_monsterDeath : MonoBehaviour {

	private s_unit myUnit;
	public GameObject mySFX;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		myUnit = GetComponent<s_unit>();
		if (myUnit.HP <= 0)
		{
			if (myUnit.unitName == "Golem") 
			{
				s_Counter.golemValue--;
			}
			else if (myUnit.unitName == "Dragon")
			{
				s_Counter.dragonValue--;
			}
			if (myUnit.unitName == "Skeleton") 
			{
				s_Counter.skeletonValue--;
			}
			Instantiate(mySFX, this.transform.position, Quaternion.identity);
			Destroy(this.gameObject);
			
		}
	
	}
}
