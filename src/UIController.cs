/*
 * Acts as the switchboard for the main screen: other scripts ask it to show or hide the
 * characters, main buttons and conversation, to lock the menu buttons, and to open the follow-up,
 * time-reset and ending screens. Awake takes the EscListener and ConversationSys from this same
 * object, so both must sit beside it.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
	public Butterfly Bfly;
	public JsonUserData JUD = new JsonUserData ();
	[HideInInspector]
	public EscListener escListener;
	public FollowUp FU;
	public TimeResetPopout TRP;
	public GameObject Girl;
	public GameObject Mons;
	public GameObject MainBtns;
	public GameObject Conversation;
	public GameObject Ending;
	private ConversationSys CS;

	void Awake ()
	{
		escListener = GetComponent <EscListener>();
		CS = GetComponent <ConversationSys>();
	}

	public FollowUp getFU ()
	{
		return FU;
	}

	public void setGirlMonsVisible (bool b)
	{
		Girl.SetActive (b);
		Mons.SetActive (b);
	}

	public void showBtnsAndConv (bool b)
	{
		MainBtns.SetActive (b);
		Conversation.SetActive (b);
	}

	public void enableMenuButtons (bool b)
	{
		CS.enableMenuButtons (b);
	}

	/// <summary>
	/// Opens the time-reset popup with everything beneath it locked; the tests show that both popup
	/// buttons unlock the menu again.
	/// </summary>
	public void TimeReset ()
	{
		TRP.gameObject.SetActive (true);
		enableMenuButtons (false);
		setGirlMonsVisible (false);
		FU.FollowUpBtn.GetComponent <UnityEngine.UI.Button>().enabled = false;
	}

	public void ShowEnding ()
	{
		Ending.SetActive (true);
	}
}
