/*
 * Closes in two ways: CloseSystem hides the event window and restores the main buttons,
 * conversation and characters; SSOnMouseDown stops the story coroutine and unlocks the event and
 * arrow buttons before hiding the popup.
 */
using UnityEngine;

public class CancelBtn : MonoBehaviour
{
	public GameObject EventWindow;
	private ScenarioSys SS;
	private UIController UIC;

	void Awake ()
	{
		SS = FindObjectOfType <ScenarioSys>();
		UIC = FindObjectOfType <UIController>();
	}

	public void CloseSystem ()
	{
		EventWindow.SetActive (false);
		UIC.showBtnsAndConv (true);
		UIC.setGirlMonsVisible (true);
	}

	public void SSOnMouseDown ()
	{
		SS.StopScenarioProceedingCoroutine ();
		SS.setIsInScenario (false);
		SS.enableBtnClick (true);
		SS.enableArrowBtnClickable (true);
		SS.Popout.SetActive (false);
	}
}
