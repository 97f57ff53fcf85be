/*
 * Hidden at Start. Button 1 shows the ending with the characters hidden, and any other number
 * shows the characters and re-enables the follow-up button. Either way the popout hides itself and
 * re-enables the conversation menu buttons.
 */
using UnityEngine;

public class TimeResetPopout : MonoBehaviour
{
	private UIController UIC;
	private ConversationSys CS;

	void Awake ()
	{
		UIC = FindObjectOfType <UIController>();
		CS = FindObjectOfType <ConversationSys>();
	}

	// Use this for initialization
	void Start ()
	{
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void TimeResetBtnClicked (int _btn_no)
	{
		if (_btn_no == 1) {
			UIC.ShowEnding ();
			UIC.setGirlMonsVisible (false);
		} else {
			UIC.setGirlMonsVisible (true);
			UIC.getFU ().FollowUpBtn.GetComponent <UnityEngine.UI.Button>().enabled = true;
		}
		gameObject.SetActive (false);
		CS.enableMenuButtons (true);
	
	}
}
