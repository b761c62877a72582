/*
 * Stores inspector-assigned cube transforms, mesh colliders and a glass-broken flag, and defines
 * no methods.
 */
using UnityEngine;

public class DisableColliders : MonoBehaviour {

    public Transform[] cubes;
    public MeshCollider[] colliders;
    private int i;
    public bool glassBroked = false;
	
}
