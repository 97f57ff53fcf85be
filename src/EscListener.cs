/*
 * Keeps one back-key action, which each setDel replaces, and runs it once on the next Escape
 * press.
 */
using UnityEngine;

public class EscListener : MonoBehaviour
{
	private System.Action del;

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && del != null) {
			System.Action tmpDel = del;
			del = null;// the action may set the next
			tmpDel ();
		}
	}

	public void setDel (string[] tag, System.Action _del)
	{
		del = _del;
	}
}
