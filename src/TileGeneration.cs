/*
 * Component holding one static integer shared by all instances.
 */
using UnityEngine;

public class TileGeneration : MonoBehaviour
{
	public static int cycle;
}
