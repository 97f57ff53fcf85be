/*
 * Opens and closes the About page by switching its own object on and off.
 */
using UnityEngine;

public class AboutPageFlip : MonoBehaviour
{
	public void SlideIn ()
	{
		gameObject.SetActive (true);
	}

	public void SlideOut ()
	{
		gameObject.SetActive (false);
	}
}
