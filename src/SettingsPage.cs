/*
 * Drives the settings panel. Awake reads the MUTEBGM and MUTESE prefs and applies them to the
 * AudioManager; missing keys read as 0, which means unmuted. Start hides the sub-panels and the
 * panel itself. BtnClick dispatches numbered buttons: 0 to 5 are settings actions, 6 closes, 7
 * leaves the About page, and any other number restores purchases. While About is open, buttons 0
 * to 5 are ignored and the back key first leaves About, then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SettingsPage : MonoBehaviour
{
	[HideInInspector]
	public TextMesh BGMtext;
	[HideInInspector]
	public TextMesh SEtext;
	[HideInInspector]
	public AboutPageFlip APF;
	[HideInInspector]
	public GameObject RateAndReward;
	[HideInInspector]
	public GameObject ThanksForRating;
	[HideInInspector]
	public BoxCollider2D[] BtnsBC2D;
	private bool enableBGM = true;
	private bool enableSE = true;
	private AudioManager AM;
	private UIController UIC;
	private bool enableShowingThanksForRating;
	private SettingBtn iapBtn;
	public BelugaUnityIAP.UnityIAP unityiap;
	public UnityEngine.UI.Text iapmsg;
	private bool OnAboutPage = false;
	[HideInInspector]
	public AesCodec AC;

	void Awake ()
	{
		UIC = FindObjectOfType <UIController>();
		AM = FindObjectOfType <AudioManager>();
		// The fifth collider must belong to the remove-ads SettingBtn.
		iapBtn = BtnsBC2D [4].GetComponent <SettingBtn>();
		enableBGM = PlayerPrefs.GetInt ("MUTEBGM") == 0;
		AM.BGM.mute = !enableBGM;
		enableSE = PlayerPrefs.GetInt ("MUTESE") == 0;
		AM.SE.mute = !enableSE;
	}

	// Use this for initialization
	void Start ()
	{
		RateAndReward.SetActive (false);
		ThanksForRating.SetActive (false);
		RefreshBGMSEStatus ();
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void LockPurchaseBtn ()
	{
		iapBtn.LockBtn ();
	}

	public AudioManager getAM ()
	{
		return AM;
	}

	private void setDel ()
	{
		BtnClick (7);
	}

	private void ResetDel ()
	{
		BtnClick (6);
	}

	IEnumerator BackAndClose ()
	{
		BtnClick (7);
		// Example: closing from About runs 7 to slide the page out, then after 0.3 seconds runs 6,
		// which now sees OnAboutPage false and hides the panel.
		yield return new WaitForSeconds (0.3f);
		BtnClick (6);
	}

	public void BtnClick (int _btn_no)
	{
		if (_btn_no < 6 && OnAboutPage)
			return;
		switch (_btn_no) {
		case 0:
			BGMBtn ();
			break;
		case 1:
			SEBtn ();
			break;
		case 2:
			MelviriaPageBtn ();
			break;
		case 3:
			RateGameBtn ();
			break;
		case 4:
			RemoveAdsBtn ();
			break;
		case 5:
			AboutBtn ();
			AM.PlaySE ("Btn_Next");
			// Returns early so that About plays only Btn_Next and not Btn_Select.
			return;
		case 6:// close system
			if (OnAboutPage)
				StartCoroutine (BackAndClose ());
			else {
				gameObject.SetActive (false);
				UIC.setGirlMonsVisible (true);
				UIC.showBtnsAndConv (true);
			}
			break;
		case 7:// back from about page
			OnAboutPage = false;
			APF.SlideOut ();
			{
				string[] tmpTag = { "SettingsPage", "ResetDel" };
				UIC.escListener.setDel (tmpTag, () => ResetDel ());
			}
			break;
		default://restore
			RestoreIAPBtn ();
			break;
		}
		// Buttons below 6 play Btn_Select, 6 and 7 play Btn_Close, and restore plays nothing.
		if (_btn_no < 6)
			AM.PlaySE ("Btn_Select");
		else if (_btn_no < 8)
			AM.PlaySE ("Btn_Close");
	}

	public void RefreshBGMSEStatus ()
	{
		if (enableBGM) {
			BGMtext.text = "背景音樂　　　　開";
		} else {
			BGMtext.text = "背景音樂　　　　關";
		}
		if (enableSE) {
			SEtext.text = "遊戲音效　　　　開";
		} else {
			SEtext.text = "遊戲音效　　　　關";
		}
	}

	public void BGMBtn ()
	{
		AM.switchBGMMuteSituation ();
		// The AudioManager toggles its own mute, so this flag stays in step only because Awake set
		// both from the same pref.
		enableBGM = !enableBGM;
		// Stored as 1 when muted and 0 when playing.
		PlayerPrefs.SetInt ("MUTEBGM", enableBGM ? 0 : 1);
		RefreshBGMSEStatus ();
	}

	public void SEBtn ()
	{
		AM.switchSEMuteSituation ();
		enableSE = !enableSE;
		PlayerPrefs.SetInt ("MUTESE", enableSE ? 0 : 1);
		RefreshBGMSEStatus ();
	}

	public void MelviriaPageBtn ()
	{
		Application.OpenURL ("http://studio.example/home");
	}

	public void enableButtonsClickable (bool b)
	{
		for (int i = 0; i < BtnsBC2D.Length; ++i)
			BtnsBC2D [i].enabled = b;
	}

	public void RateGameBtn ()
	{
		// A value of 0 means not yet rated, so the buttons are disabled and the rate-and-reward
		// popup opens; otherwise the rating page opens straight away.
		if (PlayerPrefs.GetInt ("GAMERATED") == 0) {
			enableButtonsClickable (false);
			OpenRateAndReward (true);
		} else {
			OpenRatingURL ();
		}
	}

	public void OpenRatingURL ()
	{
		Application.OpenURL ("http://studio.example/rate");
	}

	public void OpenRateAndReward (bool b)
	{
		RateAndReward.SetActive (b);
	}

	public void OpenThanksForRating (bool b)
	{
		// Any non-zero value marks the game as rated, so RateGameBtn and OnApplicationFocus stop
		// treating the player as unrated.
		PlayerPrefs.SetInt ("GAMERATED", 111);

		ThanksForRating.SetActive (b);
	}

	public void setEnableShowingThanksForRating (bool b)
	{
		enableShowingThanksForRating = b;
	}

	public UIController getUIC ()
	{
		return UIC;
	}

	public void RemoveAdsBtn ()
	{
		enableButtonsClickable (false);
		unityiap.BuyNonConsumable ("removead");
	}

	public void RestoreIAPBtn ()
	{
		print ("RestoreIAPBtn");
		unityiap.RestorePurchases ();
	}

	public void DeleteLicenseKeyAfterRestore ()
	{
		PlayerPrefs.DeleteKey ("PURCHASERECORD");
	}

	private void AboutBtn ()
	{
		OnAboutPage = true;
		APF.SlideIn ();
		string[] tmpTag = { "SettingsPage", "setDel()" };
		UIC.escListener.setDel (tmpTag, () => setDel ());
	}

	private void OnApplicationFocus (bool isOnFocus)
	{
		if (isOnFocus) {
			// On return to the app, shows the thanks popup only if it is enabled and GAMERATED is
			// still 0; opening the popup sets the flag.
			if (enableShowingThanksForRating) {
				if (PlayerPrefs.GetInt ("GAMERATED") == 0) {// player just rated
					OpenThanksForRating (true);
				}
			}
		}
	}

	public void showIAPMessages (GameObject IAPMSG)
	{
		IAPMSG.SetActive (!IAPMSG.activeSelf);
		// Characters are visible exactly when the message panel is hidden.
		UIC.setGirlMonsVisible (!IAPMSG.activeSelf);
	}

	public void iapStatus (string nowstatus)
	{
		iapmsg.text += nowstatus + "\n";
	}
}
