/*
 * Tells whether the butterfly's own object is switched on, ignoring its parents.
 */
using UnityEngine;

public class Butterfly : MonoBehaviour
{
	public bool getIsInScene ()
	{
		return gameObject.activeSelf;
	}
}
