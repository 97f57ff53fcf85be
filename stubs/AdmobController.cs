// Stand-in for the ad banner service: no ads are shown here, it only says when the banner shows or hides.
using UnityEngine;

public class AdmobController : MonoBehaviour
{
	public void ShowBanner ()
	{
		print ("banner shows");
	}

	public void HideBanner ()
	{
		print ("banner hides");
	}
}
