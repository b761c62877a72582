/*
 * Trigger that destroys objects named FracturedCone2(Clone) and resets blueHits on the Main
 * Camera's UltimateFracturingFPS component.
 */
using UnityEngine;

public class DestoryByBackBoundry : MonoBehaviour 
{
	private UltimateFracturingFPS uFPS;

	void OnTriggerEnter(Collider collision)
	{
		uFPS = GameObject.Find("Main Camera").GetComponent<UltimateFracturingFPS>();

		if(collision.gameObject.name=="FracturedCone2(Clone)")
		{
			Destroy(collision.gameObject);
			uFPS.blueHits=0;
		}
	}
}
