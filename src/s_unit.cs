using UnityEngine;

/// <summary>
/// Other scripts branch on unitName strings, so spellings must match exactly.
/// </summary>
public class s_unit : MonoBehaviour {

	public int HP;
	public string unitName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
