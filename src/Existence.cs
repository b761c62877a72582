/*
 * Holds a single public exists flag and defines no methods.
 */
using UnityEngine;

public class Existence : MonoBehaviour {

    public bool exists;

}
