/*
 * While Market.Started holds, moves forward along z at speed units a second and adds that distance
 * to meter. Each fresh left click with balls left spends one ball and launches a ball clone along
 * the camera's mouse ray at 40 units a second. The remaining methods add balls or rapid fires and
 * get or set mark.
 */
using UnityEngine;

public class UltimateFracturingFPS : MonoBehaviour
{
	public GameObject ball;
	public int balls = 20;
	public float speed = 8f;
	public float meter;
	public int numberOfRipad;
	public int blueHits;

	private const float ballSpeed = 40f;

	// The distance mark that a bonus hit must pass to grant a rapid fire.
	private float mark = 500f;

	void Update()
	{
		if (Market.Started)
		{
			transform.Translate(0, 0, speed * Time.deltaTime);
			meter += speed * Time.deltaTime;

			if (Input.GetMouseButtonDown(0) && balls > 0)
			{
				GameObject thrown = Instantiate(ball);
				thrown.transform.position = transform.position;
				thrown.GetComponent<Rigidbody>().velocity = Camera.main.ScreenPointToRay(Input.mousePosition).direction * ballSpeed;
				balls--;
			}
		}
	}

	public void AddBalls(int count, Transform target)
	{
		balls += count;
	}

	public void AddRipadFire()
	{
		numberOfRipad++;
	}

	public float time()
	{
		return mark;
	}

	public void settime(float value)
	{
		mark = value;
	}
}
