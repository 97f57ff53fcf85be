using UnityEngine;

public class TimeResetBtn : MonoBehaviour
{
	public int Btn_no;
	[HideInInspector]
	public TimeResetPopout TRP;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Passes Btn_no on: 1 shows the ending, any other value dismisses.
	/// </summary>
	void OnMouseDown ()
	{
		TRP.TimeResetBtnClicked (Btn_no);
	}
}
