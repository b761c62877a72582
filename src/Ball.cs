/*
 * Projectile that scores at most once, on its first trigger contact with a surface tagged
 * Fractured, and removes itself lifeTime seconds after being dropped. Scoring talks to the
 * UltimateFracturingFPS component on the main camera and refreshes the HUD score text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour 
{
	bool added;
	public bool dropped;
	public int reception = 3;
	public float lifeTime = 3f;

	void Update()
	{
		if (dropped)
			Invoke("SelfDestroy", lifeTime);
	}

	void OnTriggerEnter(Collider surface)
	{
		// Dropped balls never score, and the added flag stops a second hit from counting.
		if (!dropped && surface.transform.tag == "Fractured" && !added)
		{
			// Only surfaces carrying Aquirable hand out reception balls and can trigger the
			// meter-against-time() branch.
			if (surface.GetComponent<Aquirable>())
			{
				Camera.main.GetComponent<UltimateFracturingFPS>().AddBalls(reception, surface.transform);

				if (Camera.main.GetComponent<UltimateFracturingFPS>().meter > Camera.main.GetComponent<UltimateFracturingFPS>().time())
				{
					Camera.main.GetComponent<UltimateFracturingFPS>().AddRipadFire();
					Camera.main.GetComponent<UltimateFracturingFPS>().settime(500);
					Debug.Log(Camera.main.GetComponent<UltimateFracturingFPS>().time());
				}
			}
			// Turning off the surface's BoxCollider stops it from triggering again. Each scoring
			// hit adds 5 points.
			surface.gameObject.GetComponent<BoxCollider>().enabled = false;
			added = true;
			Variable.Score += 5;
			Market.GetChild(GameScreen.Hud, "ScoreIcon").transform.Find("ScoreText").GetComponent<Text>().text = Variable.Score.ToString();
		}
	}

	void SelfDestroy()
	{
		Destroy(gameObject);
	}
}
