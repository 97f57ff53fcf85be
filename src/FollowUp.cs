/*
 * Opens the follow-up window by activating its own object.
 */
using UnityEngine;

public class FollowUp : MonoBehaviour
{
	public GameObject FollowUpBtn;

	public void ShowFollowUpWindow (string from)
	{
		gameObject.SetActive (true);
	}
}
