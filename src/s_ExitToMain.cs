/*
 * Loads the "MainMenu" scene on any frame the Cancel button is held.
 */
using UnityEngine;

public class s_ExitToMain : MonoBehaviour {

	void Update (){
		if (Input.GetButton("Cancel"))
		{
			Application.LoadLevel ("MainMenu");
		}
	}
}
