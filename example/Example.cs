// The start: it does Unity's part, the scene as the editor would wire it, and turns commands into taps and keys.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// Loads with KEY=VALUE prefs taken from the arguments, then plays commands read from standard
	/// input.
	/// </summary>
	public static void Main (string[] args)
	{
		Load (args, Console.Out);
		Run (Console.In, Console.Out);
	}

	/// <summary>
	/// Returns the first object with this exact name in creation order, or null if none has it.
	/// </summary>
	public static GameObject Find (string name)
	{
		return GameObject.All.FirstOrDefault (g => g.name == name);
	}

	/// <summary>
	/// Every object made here gets a SpriteRenderer, so Show lists it while it is active.
	/// </summary>
	static GameObject Add (string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject (name, parent, active);
		g.AddComponent <SpriteRenderer> ();
		return g;
	}

	/// <summary>
	/// Makes count children named with an index suffix, e.g. MenuBtn0 to MenuBtn2 for count 3, each
	/// holding one BoxCollider2D.
	/// </summary>
	static BoxCollider2D[] Colliders (string name, GameObject parent, int count)
	{
		return Enumerable.Range (0, count).Select (i => new GameObject (name + i, parent).AddComponent <BoxCollider2D> ()).ToArray ();
	}

	public static void Load (string[] prefs, TextWriter output)
	{
		// Objects and prefs are static, so clearing them lets each Load start a fresh scene.
		GameObject.All.Clear ();
		PlayerPrefs.values.Clear ();
		Debug.Out = output;
		// ENDINGPROCESS=2 stores the int 2 under ENDINGPROCESS; a value that is not an integer
		// throws FormatException.
		foreach (string p in prefs)
			PlayerPrefs.SetInt (p.Split ('=') [0], int.Parse (p.Split ('=') [1]));

		GameObject ui = new GameObject ("UI");
		UIController UIC = ui.AddComponent <UIController> ();
		AudioManager AM = ui.AddComponent <AudioManager> ();
		ui.AddComponent <EscListener> ();
		ConversationSys CS = ui.AddComponent <ConversationSys> ();
		AdmobController AdC = ui.AddComponent <AdmobController> ();
		BelugaUnityIAP.UnityIAP iap = ui.AddComponent <BelugaUnityIAP.UnityIAP> ();
		AM.BGM = new GameObject ("BGM", ui).AddComponent <AudioSource> ();
		AM.SE = new GameObject ("SE", ui).AddComponent <AudioSource> ();
		UIC.MainBtns = Add ("MainBtns");
		CS.menuBtns = Colliders ("MenuBtn", UIC.MainBtns, 3);
		UIC.Conversation = new GameObject ("Conversation");
		UIC.Conversation.AddComponent <TextMesh> ().text = "……";
		UIC.Girl = Add ("Girl");
		UIC.Mons = Add ("Mons");
		// Inactive when Engine.Load runs, like FollowUp and About, so their scripts get no Awake
		// or Start.
		UIC.Bfly = Add ("Butterfly", null, false).AddComponent <Butterfly> ();

		GameObject events = new GameObject ("Events");
		ScenarioSys SS = events.AddComponent <ScenarioSys> ();
		ScenarioFadeIn SFI = events.AddComponent <ScenarioFadeIn> ();
		events.AddComponent <MenuSys> ();
		SS.AdC = AdC;
		SS.eventBtns = Colliders ("EventBtn", events, 4);
		SS.arrowBtns = Colliders ("ArrowBtn", events, 2);
		SS.Popout = Add ("Popout", events);
		// ScenarioSys and ScenarioFadeIn share this renderer, and also the story TextMesh below.
		SS.CG = SFI.CG = Add ("CG", SS.Popout).GetComponent <SpriteRenderer> ();
		SS.StoryLine = SFI.StoryLines = new GameObject ("Story", SS.Popout).AddComponent <TextMesh> ();
		SS.PenBtn = Add ("Pen", SS.Popout);
		SS.PopoutCloseBtn = Add ("PopoutClose", SS.Popout);
		SS.CB = SS.CancelBtnforDel = SS.PopoutCloseBtn.AddComponent <CancelBtn> ();
		SS.CB.EventWindow = events;

		Add ("InputPage").AddComponent <InputPage> ();
		UIC.FU = Add ("FollowUp", null, false).AddComponent <FollowUp> ();
		UIC.FU.FollowUpBtn = Add ("FollowUpBtn");
		UIC.FU.FollowUpBtn.AddComponent <Button> ();
		UIC.Ending = Add ("Ending", null, false);

		GameObject settings = Add ("Settings");
		SettingsPage SP = settings.AddComponent <SettingsPage> ();
		SP.AC = settings.AddComponent <AesCodec> ();
		SP.unityiap = iap;
		SP.BtnsBC2D = new BoxCollider2D [9];
		for (int i = 0; i < 9; ++i) {
			GameObject btn = Add ("SettingBtn" + i, settings);
			btn.AddComponent <SettingBtn> ().Btn_no = i;
			SP.BtnsBC2D [i] = btn.AddComponent <BoxCollider2D> ();
		}
		SP.BGMtext = SP.BtnsBC2D [0].gameObject.AddComponent <TextMesh> ();
		SP.SEtext = SP.BtnsBC2D [1].gameObject.AddComponent <TextMesh> ();
		SP.BtnsBC2D [4].gameObject.AddComponent <TextMesh> ().text = "移除廣告";
		SP.APF = Add ("About", settings, false).AddComponent <AboutPageFlip> ();
		SP.RateAndReward = Add ("RateAndReward", settings);
		SP.ThanksForRating = Add ("ThanksForRating", settings);
		SP.iapmsg = new GameObject ("IAPMessages", null, false).AddComponent <Text> ();

		UIC.TRP = Add ("TimeReset").AddComponent <TimeResetPopout> ();
		for (int i = 0; i < 2; ++i) {
			TimeResetBtn btn = Add ("TimeResetBtn" + i, UIC.TRP.gameObject).AddComponent <TimeResetBtn> ();
			btn.gameObject.AddComponent <BoxCollider2D> ();
			(btn.Btn_no, btn.TRP) = (i, UIC.TRP);
		}
		// Must follow all the wiring: Awake, then Start, run here once, on scripts of objects
		// active at this moment.
		Engine.Load ();
		Show (output);
	}

	/// <summary>
	/// Echoes each non-blank line after '&gt; ', applies it, runs its frames, then prints the
	/// screen; blank lines run no frame.
	/// </summary>
	public static void Run (TextReader input, TextWriter output)
	{
		Debug.Out = output;
		for (string line; (line = input.ReadLine ()) != null;) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			output.WriteLine ("> " + line);
			int frames = 1;
			switch (w [0]) {
			case "click":
				// Engine.Frame clears this after the first frame, so only that frame's Update sees
				// the press.
				Input.mouseDown = true;
				GameObject g = Find (w.Length > 1 ? w [1] : "");
				// OnMouseDown is sent before the frame, and only to an active object with an
				// enabled BoxCollider2D; an unknown name does nothing.
				if (g?.activeInHierarchy == true && g.GetComponent <BoxCollider2D> ()?.enabled == true)
					g.SendMessage ("OnMouseDown");
				break;
			case "back":
				Input.escapeDown = true;
				break;
			case "call":
				// SetActive is a GameObject method that SendMessage cannot reach, so it is called
				// directly, and Arg must give a bool.
				if (w [2] == "SetActive")
					Find (w [1]).SetActive ((bool)Arg (w [3]));
				else
					Find (w [1]).SendMessage (w [2], w.Length > 3 ? Arg (w [3]) : null);
				break;
			case "names":
				Find ("UI").GetComponent <UIController> ().JUD = new JsonUserData { HostName = w [1], GirlName = w [2] };
				break;
			case "wait":
				// Runs 60 frames a second: wait 1 runs 60 frames, wait 0.25 runs 15, and wait 0
				// runs none.
				frames = (int)Math.Round (double.Parse (w [1]) * 60);
				break;
			}
			for (int i = 0; i < frames; ++i)
				Engine.Frame ();
			Show (output);
		}
	}

	/// <summary>
	/// Tries int, then bool, then an object by name, and otherwise keeps the raw word; so 1 stays
	/// an int even if an object had that name.
	/// </summary>
	static object Arg (string word)
	{
		if (int.TryParse (word, out int n))
			return n;
		if (bool.TryParse (word, out bool b))
			return b;
		return (object)Find (word) ?? word;
	}

	static void Show (TextWriter output)
	{
		foreach (GameObject g in GameObject.All.Where (g => g.activeInHierarchy)) {
			// A TextMesh wins over a Text, which wins over a SpriteRenderer; objects with none of
			// these are skipped.
			string shown = g.GetComponent <TextMesh> () is TextMesh tm ? $"\"{tm.text}\" {tm.color}" : g.GetComponent <Text> () is Text t ? $"\"{t.text}\""
				: g.GetComponent <SpriteRenderer> () is SpriteRenderer sr ? $"{sr.sprite?.name} {sr.color}" : null;
			// Newlines are escaped so each object stays on one line.
			if (shown != null)
				output.WriteLine ("  " + g.name + ": " + shown.Replace ("\n", "\\n"));
		}
	}
}
