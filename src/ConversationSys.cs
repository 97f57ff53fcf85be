/*
 * Switches all the menu buttons' colliders on or off together.
 */
using UnityEngine;

public class ConversationSys : MonoBehaviour
{
	public BoxCollider2D[] menuBtns;

	public void enableMenuButtons (bool b)
	{
		for (int i = 0; i < menuBtns.Length; ++i)
			menuBtns [i].enabled = b;
	}
}
