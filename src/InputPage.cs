/*
 * Closes its own page when Start runs, so the page begins hidden.
 */
using UnityEngine;

public class InputPage : MonoBehaviour
{
	void Start ()
	{
		gameObject.SetActive (false);
	}
}
