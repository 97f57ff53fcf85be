/*
 * Forwards a settings button click to SettingsPage.BtnClick with its Btn_no. Button 4 is the
 * remove-ads button. It counts as bought when the decrypted PURCHASERECORD pref equals the IAP
 * license key followed by the Android ID, and it is then greyed out and ignores clicks.
 */
using UnityEngine;

public class SettingBtn : MonoBehaviour
{
	public int Btn_no;
	private SettingsPage SP;
	private bool unlockAd;

	void Awake ()
	{
		SP = GetComponentInParent <SettingsPage>();
		if (Btn_no == 4) {//remove ads checking
			BelugaUnityIAP.UnityIAP iap = FindObjectOfType <BelugaUnityIAP.UnityIAP>();
			unlockAd = SP.AC.DecryptStringToPlayerPrefs_AesB64 ("PURCHASERECORD") == iap.LicenseKey + getDeviceID () ? true : false;
			if (unlockAd)
				LockBtn ();
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	private string getDeviceID ()
	{
		string deviceId = string.Empty;
		// Reads Settings.Secure android_id via JNI through the content resolver of the current
		// Unity activity.
		AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic <AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call <AndroidJavaObject>
			("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass ("android.provider.Settings$Secure");
		deviceId = secure.CallStatic <string>("getString", contentResolver, "android_id");
		return deviceId;
	}

	public void setDel ()
	{// set back button to be pressed
		string[] tmpTag = { "SettingBtn.setDel()", "OnMouseDown()" };
		// Registers this button's click as the back-button action.
		SP.getUIC ().escListener.setDel (tmpTag, () => {
			OnMouseDown ();
		});
	}

	private void OnMouseDown ()
	{
		// unlockAd is only ever set for button 4, so all other buttons always pass their clicks
		// on.
		if (!unlockAd)
			SP.BtnClick (Btn_no);
	}

	public void LockBtn ()
	{
		if (Btn_no == 4) {
			BelugaUnityIAP.UnityIAP iap = FindObjectOfType <BelugaUnityIAP.UnityIAP>();
			unlockAd = SP.AC.DecryptStringToPlayerPrefs_AesB64 ("PURCHASERECORD") == iap.LicenseKey + getDeviceID () ? true : false;
			TextMesh tm = GetComponentInChildren <TextMesh>();
			tm.color = new Color (0.15f, 0.15f, 0.15f, 1.0f);
			tm.text = "已購買";
			GetComponent <SpriteRenderer>().color = new Color (0.5f, 0.5f, 0.5f, 1.0f);
		}
	}
}
