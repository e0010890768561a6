using UnityEngine;

public class s_rotator : MonoBehaviour {

	public Vector3 rotDirection;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rotates by rotDirection degrees per frame, so speed depends on frame rate.
		transform.Rotate(rotDirection);
	}
}
