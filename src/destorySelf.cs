using UnityEngine;

public class destorySelf : MonoBehaviour {

    public Transform[] childs;
	
	// Update is called once per frame
	void Update () {

        childs = GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes this transform itself, so two or fewer means at most
        // one child remains.
        if(childs.Length <= 2)
        {
            Destroy(gameObject, 2f);
        }
		
	}
}
