using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class AesCodec : MonoBehaviour
{
	public string AesKey = string.Empty;// none ships

	// the record is Base64 of the IV (16 bytes) followed by the AES-CBC cipher text
	public string DecryptStringToPlayerPrefs_AesB64 (string prefsKey)
	{
		string record = PlayerPrefs.GetString (prefsKey);
		if (record == string.Empty || AesKey == string.Empty)
			return string.Empty;
		try {
			byte[] data = System.Convert.FromBase64String (record);
			using (Aes aes = Aes.Create ()) {
				aes.Key = Encoding.UTF8.GetBytes (AesKey);
				return Encoding.UTF8.GetString (aes.DecryptCbc (data [16..], data [..16]));
			}
		} catch (System.Exception e) {
			Debug.LogError (e.Message);
			return string.Empty;
		}
	}
}
