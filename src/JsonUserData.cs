/// <summary>
/// Holds the host's and the girl's names, both empty until set.
/// </summary>
[System.Serializable]
public class JsonUserData
{
	public string HostName = string.Empty;
	public string GirlName = string.Empty;
}
