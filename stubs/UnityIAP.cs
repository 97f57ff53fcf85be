// Stand-in for the in-app purchase plug-in: there is no store, so a purchase fails and a restore finds nothing.
using UnityEngine;

namespace BelugaUnityIAP
{
	public class UnityIAP : MonoBehaviour
	{
		public string LicenseKey = string.Empty;// none ships

		public void BuyNonConsumable (string productId)
		{
			SettingsPage SP = FindObjectOfType <SettingsPage>();
			SP.iapStatus ("Purchase of " + productId + " failed: no store");
			SP.enableButtonsClickable (true);
		}

		public void RestorePurchases ()
		{
			SettingsPage SP = FindObjectOfType <SettingsPage>();
			SP.DeleteLicenseKeyAfterRestore ();
			SP.iapStatus ("Restore found no purchase");
		}
	}
}
