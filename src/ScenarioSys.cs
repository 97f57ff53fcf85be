/*
 * Plays a scenario as a chain of JSON entries shown in a popout. StartDisplayLines or
 * StartDisplayLinesDirectly loads one JSON asset into jlist, starts at entry 0 and runs the
 * ScenarioProceeding coroutine. That coroutine sets the BGM, expands text markers, fades in the
 * matching CG and shows the pen button after one second. A click while popout and pen are visible
 * calls FinishConv, which follows the entry's Goto or, on a negative Goto, ends the scenario and
 * restores ads, music and buttons. DirectToScenario makes that ending also close the system.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class ScenarioSys : MonoBehaviour
{
	public TextAsset[] jsondata;
	[System.Serializable]
	public class ScnClass
	{
		public int ScenarioNo;
		public int Goto;
		public string CGName;
		public string ScenarioText;
		public string BGM;
	}
	/// <summary>
	/// Holds the entries of the currently loaded scenario only, because readJson empties it before
	/// filling it.
	/// </summary>
	public List <ScnClass> jlist = new List <ScnClass> ();

	[HideInInspector]
	public AdmobController AdC;
	[HideInInspector]
	public SpriteRenderer CG;
	[HideInInspector]
	public TextMesh StoryLine;
	[HideInInspector]
	public GameObject PenBtn;
	[HideInInspector]
	public GameObject Popout;
	[HideInInspector]
	public BoxCollider2D[] eventBtns;
	[HideInInspector]
	public CancelBtn CB;
	/// <summary>
	/// Set by DirectToScenario and cleared when FinishConv uses it, so only one scenario end closes
	/// the system.
	/// </summary>
	private bool enableDirectlyClose = false;
	[HideInInspector]
	public GameObject PopoutCloseBtn;

	private ScenarioFadeIn SFI;
	private MenuSys MS;
	private InputPage IP;
	private UIController UIC;
	private AudioManager AM;
	private Sprite[] totalCGs;
	/// <summary>
	/// A position in jlist, not a ScenarioNo, and Goto values are used as such positions.
	/// </summary>
	private int nowindex;
	public bool isInScenario = false;
	[HideInInspector]
	public BoxCollider2D[] arrowBtns;
	public CancelBtn CancelBtnforDel;// set del if go to story from middle finish event.

	void Awake ()
	{
		SFI = GetComponent <ScenarioFadeIn>();
		MS = GetComponent <MenuSys>();
		IP = FindObjectOfType <InputPage>();
		UIC = FindObjectOfType <UIController>();
		AM = FindObjectOfType <AudioManager>();
		totalCGs = Resources.LoadAll <Sprite> ("Sprites/Scenario");
		jsondata = Resources.LoadAll <TextAsset> ("Jsons/Scenario");
	}

	// Use this for initialization
	void Start ()
	{
		PenBtn.SetActive (false);
		Popout.SetActive (false);
	}

	// Update is called once per frame
	void Update ()
	{
		// Clicks do nothing until the coroutine has shown the pen button, so a line cannot be
		// skipped during its first second.
		if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1))
			if (Popout.activeSelf && PenBtn.activeSelf) {
				FinishConv ();
				// FinishConv may have started the next entry, and hiding the pen here keeps it
				// hidden until that entry's one-second wait ends.
				PenBtn.SetActive (false);
			}
	}

	void readJson (int index)
	{
		try {
			while (jlist.Count > 0) {
				jlist.RemoveAt (0);
			}
		} catch (System.Exception e) {
			Debug.LogError (e);
		}
		print ("readJson(" + index + ")");
		// Expects a JSON array whose items have ScenarioNo, Goto, CGName, ScenarioText and BGM,
		// and the two numbers are parsed from their string form.
		JsonData jarr = JsonMapper.ToObject (jsondata [index].text);
		if (jarr.IsArray) {
			for (int i = 0; i < jarr.Count; i++) {
				jlist.Add (new ScnClass () {
					ScenarioNo = int.Parse (jarr [i] ["ScenarioNo"].ToString ()),
					CGName = System.String.Empty + jarr [i] ["CGName"],
					ScenarioText = System.String.Empty + jarr [i] ["ScenarioText"],
					Goto = int.Parse (jarr [i] ["Goto"].ToString ()),
					BGM = System.String.Empty + jarr [i] ["BGM"]
				});
			}
		} else {
			Debug.LogError ("jarr.IsArray is false");
		}
	}

	public void enableArrowBtnClickable (bool b)
	{
		arrowBtns [0].enabled = arrowBtns [1].enabled = b;
	}

	public void FinishConv ()//end of each conversation
	{
		AM.PlaySE ("Btn_Quill");
		// Example: Goto 3 moves to jlist[3], and any negative Goto ends the scenario.
		if (jlist [nowindex].Goto >= 0) {
			nowindex = jlist [nowindex].Goto;
			StoryLine.text = string.Empty;
			StartCoroutine ("ScenarioProceeding");
		} else {
			isInScenario = false;
			AdC.ShowBanner ();
			if (UIC.Bfly.getIsInScene ()) {
				AM.ContPlayElfBGMAfterScenario ();
			}
			if (PlayerPrefs.GetInt ("ENDINGPROCESS") != 2)
				AM.changeBGM ("BGM00");
			enableBtnClick (true);
			Popout.SetActive (false);
			enableArrowBtnClickable (true);
			if (enableDirectlyClose) {
				CB.CloseSystem ();
				enableDirectlyClose = false;
				// Runs only when the scenario was entered through DirectToScenario. FIRSTPLAY 0
				// opens the input page; otherwise ENDINGPROCESS 1 shows the follow-up window and 2
				// resets time.
				if (PlayerPrefs.GetInt ("FIRSTPLAY") == 0) {
					UIC.setGirlMonsVisible (false);
					IP.gameObject.SetActive (true);
				} else {
					if (PlayerPrefs.GetInt ("ENDINGPROCESS") == 1) {
						UIC.getFU ().ShowFollowUpWindow ("SS");
						UIC.enableMenuButtons (false);
						UIC.setGirlMonsVisible (false);

					} else if (PlayerPrefs.GetInt ("ENDINGPROCESS") == 2) {
						UIC.TimeReset ();
					}
				}
			}
		}

	}

	public void StopScenarioProceedingCoroutine ()
	{// to stop coroutine ScenarioProceeding
		// Stops every coroutine on this component, not only ScenarioProceeding.
		StopAllCoroutines ();
		PenBtn.SetActive (false);
	}

	IEnumerator ScenarioProceeding ()
	{
		bool isCGFound = false;
		int i = 0;
		string tmpText = string.Empty;

		AM.changeBGM (jlist [nowindex].BGM);

		// Builds the display text: '^' becomes a line break, '@' the host name and '#' the girl
		// name. For example, "Hi @^" gives "Hi " + HostName + "\n".
		while (i < jlist [nowindex].ScenarioText.Length) {
			if (jlist [nowindex].ScenarioText [i] == '^') {
				tmpText += "\n";
			} else if (jlist [nowindex].ScenarioText [i] == '@') {
				tmpText += UIC.JUD.HostName;
			} else if (jlist [nowindex].ScenarioText [i] == '#') {
				tmpText += UIC.JUD.GirlName;
			} else {
				tmpText += jlist [nowindex].ScenarioText [i];
			}
			++i;
		}

		i = 0;
		while (i < totalCGs.Length) {
			// A CGName of "-1" means no CG and leaves the current sprite in place; otherwise the
			// first sprite with exactly that name is faded in.
			if (jlist [nowindex].CGName == "-1") {//no CG
				isCGFound = true;
				break;
			} else if (jlist [nowindex].CGName == totalCGs [i].name) {
				SFI.StartFadeIn ();
				CG.sprite = totalCGs [i];
				isCGFound = true;
				break;
			}
			++i;
		}
		if (!isCGFound)
			Debug.LogError ("CG NOT FOUND. PLEASE CHECK.");
		StoryLine.text = tmpText;
		yield return new WaitForSeconds (1.0f);
		PenBtn.SetActive (true);
	}

	public void StartDisplayLinesDirectly (int _scenario_tag)
	{
		// Unlike StartDisplayLines, this takes the asset index directly and leaves the ad banner
		// as it is.
		readJson (_scenario_tag);
		isInScenario = true;
		nowindex = 0;
		PenBtn.SetActive (false);
		Popout.SetActive (true);
		StoryLine.text = string.Empty;
		StartCoroutine ("ScenarioProceeding");
	}

	public void StartDisplayLines (int _btnNo)
	{
		print ("StartDisplayLines(" + _btnNo + ")");
		// Each menu page has four event buttons, so page 2, button 3 loads jsondata[(2-1)*4+3] =
		// jsondata[7].
		readJson ((MS.getCurrentPage () - 1) * 4 + _btnNo);
		isInScenario = true;
		AdC.HideBanner ();
		nowindex = 0;
		PenBtn.SetActive (false);
		Popout.SetActive (true);
		StoryLine.text = string.Empty;
		StartCoroutine ("ScenarioProceeding");
	}

	public void enableBtnClick (bool b)
	{
		eventBtns [0].enabled = eventBtns [1].enabled = eventBtns [2].enabled = eventBtns [3].enabled = b;
	}

	public void DirectToScenario ()
	{
		enableDirectlyClose = true;
		PopoutCloseBtn.SetActive (false);
	}

	public bool getIsInScenario ()
	{
		return isInScenario;
	}

	public void setIsInScenario (bool b)
	{
		isInScenario = b;
		if (b)
			AdC.HideBanner ();
		else
			AdC.ShowBanner ();
	}

	public void PopoutCloseBtnAndSetDel ()
	{
		PopoutCloseBtn.SetActive (true);
		setScenarioOnDel ();
	}

	private void setScenarioOnDel ()
	{// set back button to be pressed
		// Registers CancelBtnforDel.SSOnMouseDown as the back-button action under this tag pair.
		string[] tmpTag = { "ScenarioSys.setScenarioOnDel", "CancelBtnforDel.SSOnMouseDown" };
		UIC.escListener.setDel (tmpTag, () => CancelBtnforDel.SSOnMouseDown ());
	}

	public UIController getUIC ()
	{
		return UIC;
	}
}
