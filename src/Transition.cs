/*
 * Component exposing one static flag shared by all its instances.
 */
using UnityEngine;

public class Transition : MonoBehaviour
{
	public static bool ButtonPressed;
}
