/*
 * Empty marker component. Ball checks for it on a struck surface before awarding balls.
 */
using UnityEngine;


public class Aquirable : MonoBehaviour 
{
}
