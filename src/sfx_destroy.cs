/*
 * Every frame, destroys this GameObject as soon as its AudioSource is not playing.
 */
using UnityEngine;

public class sfx_destroy : MonoBehaviour {
	public AudioSource myAudio;

	void Awake () {
		myAudio = GetComponent<AudioSource> ();
	}

	void Start () {
	
	}
	
	
	void Update () {
		if (myAudio.isPlaying) {} else {
			Destroy(gameObject);
		}
	}

}
