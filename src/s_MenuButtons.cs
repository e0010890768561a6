/*
 * Button handlers that load a scene by name or quit the application.
 */
using UnityEngine;

public class s_MenuButtons : MonoBehaviour {


	public void LoadLevelButton (string levelToLoad)
	{
		Application.LoadLevel (levelToLoad);

	}

	public void QuitButton ()
	{
		Application.Quit ();
	}

}
