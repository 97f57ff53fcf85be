/*
 * Reports the current menu page number, which starts at 1.
 */
using UnityEngine;

public class MenuSys : MonoBehaviour
{
	private int currentPage = 1;

	public int getCurrentPage ()
	{
		return currentPage;
	}
}
