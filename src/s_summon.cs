/*
 * Spawns obj_summon here 0.25 seconds after Awake, then destroys itself 0.55 seconds later, 0.8
 * seconds in all.
 */
using UnityEngine;
using System.Collections;

public class s_summon : MonoBehaviour {

	public GameObject obj_summon;
	// Use this for initialization
	void Awake () {
		StartCoroutine(summon());
	}
	
	void Start () {
	
	}

	void Update()
	{
	
	}
	
	IEnumerator summon ()
	{
		yield return new WaitForSeconds (0.25f);
		Instantiate (obj_summon, this.transform.position, Quaternion.identity);
		yield return new WaitForSeconds (0.55f);
		Destroy (this.gameObject);
	}
}
