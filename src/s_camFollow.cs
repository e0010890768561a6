/*
 * Eases the camera toward its target on the horizontal plane while keeping its own height.
 */
using UnityEngine;

public class s_camFollow : MonoBehaviour {

	public GameObject targetObject;
	public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 dirTargetObject = targetObject.transform.position;
		dirTargetObject.y = 0;

		Vector3 dirThisObject = this.transform.position;
		dirThisObject.y = 0;

		// With speed 2 at 60 fps, each frame closes about 3% of the remaining gap. Vector3.Lerp
		// clamps fractions above 1 to a snap.
		Vector3 finalPosition = Vector3.Lerp (dirThisObject, dirTargetObject, speed * Time.deltaTime);
		finalPosition.y = this.transform.position.y;
		

		this.transform.position = finalPosition;
	}
}
