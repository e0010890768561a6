/*
 * While the left mouse button is held, moves the player's CharacterController at moveSpeed toward
 * the cursor's offset from screen centre. The player's height stays pinned to its starting y.
 */
using UnityEngine;

public class s_playerMove : MonoBehaviour {

	public float moveSpeed;
	public CharacterController myController;
	public Vector3 startPos;



	// Use this for initialization
	void Awake () {
		myController = GetComponent<CharacterController>();
		startPos = this.transform.position;
	}
	
	void Start () {
	
	}

	void Update ()
	{
		Vector3 mousePos = Input.mousePosition;
		mousePos.x -= (Screen.width/2);
		mousePos.y -= (Screen.height/2);

		Vector3 mousePos2 = mousePos;
		// Screen y becomes world z, so a cursor 100 px right of and 100 px above centre moves
		// along normalized (1, 0, 1).
		mousePos2.y = mousePos.z;
		mousePos2.z = mousePos.y;

		if(Input.GetMouseButton(0))
		{
			myController.Move(moveSpeed * mousePos2.normalized * Time.deltaTime);

		}

		Vector3 fixPos = this.transform.position;

		fixPos.y = startPos.y;

		this.transform.position = fixPos;


	}
}
