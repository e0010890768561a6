/*
 * Destroys its GameObject selftime seconds after Awake, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class s_selfDestruct : MonoBehaviour {

	public float selftime;
	// Use this for initialization
	void Awake () {
		StartCoroutine(selfD());
	}
	
	IEnumerator selfD ()
	{
		yield return new WaitForSeconds(selftime);
		Destroy(this.gameObject);
	}
}
