/*
 * Fires the Atk trigger on a child Animator whenever this object collides with an object tagged
 * Human.
 */
using UnityEngine;

public class s_monsterCol : MonoBehaviour {
	
	private Animator anim;
	
	void Start () {
		
		anim = GetComponentInChildren<Animator> ();
		
	}
	

	void OnCollisionEnter(Collision other) {
		if(other.transform.tag=="Human") {
			anim.SetTrigger("Atk");
		}
	}
	
	
}
