/*
 * Moves an object along the positions waypoints, spins it on the chosen axes, or both, but only
 * while Market.Started is true.
 */
using UnityEngine;

public class Behaviour : MonoBehaviour 
{
	public Transform[] positions;
	public int positionIndex;
	public bool xRot, yRot, zRot;
	public bool useTranslation;
	public bool useRotation;
	public float transSpeed = 1f;
	public bool loop = true;
	public float rotSpeed = 1f;

	void Start()
	{
		// Start moves past the initial index, so an index of 0 sends the object toward
		// positions[1] first.
		positionIndex++;
	}

	void Update()
	{
		if (Market.Started)
		{
			if (useTranslation)
			{
				transform.position = Vector3.MoveTowards(transform.position, positions[positionIndex].position, transSpeed * Time.deltaTime);
				float distance = Vector3.Distance(transform.position, positions[positionIndex].position);

				// A waypoint counts as reached within 1 unit. With 3 positions, index 3 wraps to 0
				// when loop is set, and otherwise stays at 2.
				if (distance <= 1)
				{
					positionIndex++;

					if (positionIndex > positions.Length - 1)
						positionIndex = loop ? 0 : positions.Length - 1;
				}
			}

			if (useRotation)
				transform.Rotate(xRot ? Time.deltaTime * rotSpeed : 0, yRot ? Time.deltaTime * rotSpeed : 0, zRot ? Time.deltaTime * rotSpeed : 0);
		}
	}
}
