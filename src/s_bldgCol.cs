/*
 * Gives a building hit points that drop by one per collision with a "Monster"-tagged object. At
 * zero or below, it disables its collider and nav obstacle, plays its audio and sets the
 * animator's "burning" flag. It heals fully whenever the player is at least 15 units away.
 */
using UnityEngine;

public class s_bldgCol : MonoBehaviour {

	public s_unit myUnit;
	public int startingHP;
	public GameObject myPlayer;
	public SpriteRenderer myRenderer;

	public Sprite undmgSprite;
	public Sprite dmgedSprite;
	public AudioSource myAudio;

	private Animator anim;
	// Use this for initialization
	void Awake () {
		myUnit = GetComponent<s_unit> ();
		myPlayer = GameObject.Find("Player");
		// Captured in Awake as the value restored when the player is far off.
		startingHP = myUnit.HP;
		anim = GetComponentInChildren<Animator> ();
		myAudio = GetComponent<AudioSource> ();
	}
	
	void Start () {
	
	}

	void Update()
	{
		if (Vector3.Distance (this.transform.position, myPlayer.transform.position) >= 15f) 
		
		{
			myUnit.HP = startingHP;
			myAudio.Stop();

		}

		if (myUnit.HP <= 0) 
		{
			GetComponent<Collider>().enabled = false;
			GetComponent<NavMeshObstacle>().enabled = false;
			if(!myAudio.isPlaying)
			{
				myAudio.Play();
			}
		
			anim.SetBool("burning", true);
		} 
		else 
		{
			anim.SetBool("burning", false);
			GetComponent<Collider>().enabled = true;
			GetComponent<NavMeshObstacle>().enabled = true;
		}
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.transform.tag == "Monster") 
		{
			myUnit.HP--;
		}
	}
}
