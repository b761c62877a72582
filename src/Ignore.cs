using UnityEngine;

/// <summary>
/// An empty behaviour; only its presence on an object matters.
/// </summary>
public class Ignore : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
