using UnityEngine;

/// <summary>
/// An empty behaviour; it has no Start or Update logic.
/// </summary>
public class GraphicsUserInterface : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
