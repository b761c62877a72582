/*
 * Component holding only a useTransition flag, which is on by default.
 */
using UnityEngine;

public class ButtonTransition : MonoBehaviour 
{
	public bool useTransition = true;
}
