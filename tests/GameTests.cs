/*
 * xUnit tests that drive the game through Example. Play reloads the scene with the given prefs and
 * runs commands, Then continues in the same scene, and the helpers read objects by name. The
 * scene, prefs and output writer are static and shared, which is why parallel runs are disabled.
 * The checks cover both the printed screens, sounds and banner lines and the objects' state
 * afterwards.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	static string Play (string commands, params string[] prefs)
	{
		StringWriter output = new StringWriter ();
		Example.Load (prefs, output);
		return output + Then (commands);
	}

	static string Then (string commands)
	{
		StringWriter output = new StringWriter ();
		// Semicolons separate commands, which become one line each for Run.
		Example.Run (new StringReader (commands.Replace (';', '\n')), output);
		return output.ToString ();
	}

	static bool Shown (string name) => Example.Find (name).activeInHierarchy;
	static T Get <T> (string name) => Example.Find (name).GetComponent <T> ();
	static bool Clickable (string name) => Get <BoxCollider2D> (name).enabled;

	[Fact]
	public void StartShowsTheMainScreen ()
	{
		Assert.Contains ("  Girl:", Play (""));
		Assert.False (Shown ("Popout") || Shown ("Settings") || Shown ("InputPage") || Shown ("TimeReset"));
	}

	[Fact]
	public void EventStoryPlaysLineByLine ()
	{
		Play ("names 阿明 小花");
		// Disabled here so that the final check shows the story re-enabled it.
		Get <BoxCollider2D> ("EventBtn2").enabled = false;
		// Splitting at each echoed command gives one screen per command: [0] follows the call, [1]
		// the first click, and [5] the last click.
		string[] screens = Then ("call Events StartDisplayLines 0;click;wait 1;click;wait 1;click").Split ("\n> ");
		Assert.Contains ("banner hides\n♪ BGM: BGM01", screens [0]);
		// One frame in, the CG and story text have just begun fading in at alpha 0.025; after wait
		// 1, which is 60 frames, both are opaque.
		Assert.Contains ("CG: CG01 RGBA(1, 1, 1, 0.025)\n  Story: \"阿明：早安，小花。\\n今天去森林吧。\" RGBA(0, 0, 0, 0.025)", screens [0]);
		Assert.DoesNotContain ("Btn_Quill", screens [1]);
		Assert.Contains ("CG: CG01 RGBA(1, 1, 1, 1)", screens [2]);
		Assert.Contains ("RGBA(0, 0, 0, 1)\n  Pen:", screens [2]);
		Assert.Contains ("♪ SE: Btn_Quill\n♪ BGM: BGM02", screens [3]);
		Assert.Contains ("banner shows\n♪ BGM: BGM00", screens [5]);
		Assert.False (Shown ("Popout") || Get <ScenarioFadeIn> ("Events").enabled);
		Assert.True (Clickable ("EventBtn2"));
	}

	[Fact]
	public void StoryGoesOnWithoutItsCGAndKeepsTheElfMusic ()
	{
		Play ("call Butterfly SetActive true", "ENDINGPROCESS=2");
		// Replaces the first scenario with a single line whose CG09 is expected to be missing.
		Get <ScenarioSys> ("Events").jsondata [0].text = "[{'ScenarioNo':0,'Goto':-1,'CGName':'CG09','ScenarioText':'x','BGM':'BGM02'}]";
		string output = Then ("call Events StartDisplayLines 0;wait 1;click");
		Assert.Contains ("CG NOT FOUND", output);
		// With the butterfly in the scene, the story ends on the elf music instead of BGM00.
		Assert.Contains ("banner shows\n♪ BGM: BGM_Elf", output);
		Assert.DoesNotContain ("BGM00", output);
	}

	[Theory]
	[InlineData ("FIRSTPLAY=0", "InputPage")]
	[InlineData ("ENDINGPROCESS=1", "FollowUp")]
	[InlineData ("ENDINGPROCESS=2", "TimeReset")]
	public void DirectStoryEndsByProgress (string progress, string page)
	{
		// Starts from a hidden main screen; the progress pref decides which page the direct story
		// ends on.
		string output = Play ("call MainBtns SetActive false;call Events DirectToScenario;call Events StartDisplayLinesDirectly 1;wait 1;click;wait 1;click", "FIRSTPLAY=1", progress);
		Assert.False (Example.Find ("PopoutClose").activeSelf || Shown ("Events") || Shown ("Girl") || Shown ("Mons"));
		Assert.True (Shown (page) && Shown ("MainBtns") && Shown ("Conversation"));
		Assert.Equal (progress == "FIRSTPLAY=0", Clickable ("MenuBtn0"));
		// A split into 2 parts means BGM02 played exactly once.
		Assert.Equal (progress == "ENDINGPROCESS=2", !output.Contains ("BGM00") && output.Split ("BGM02").Length == 2);
	}

	[Fact]
	public void BackKeyLeavesAStoryMidway ()
	{
		Play ("call Events StartDisplayLines 2;call Events PopoutCloseBtnAndSetDel");
		Get <BoxCollider2D> ("ArrowBtn1").enabled = Get <BoxCollider2D> ("EventBtn3").enabled = false;
		// back raises the escape flag for the frame it runs, and that frame is expected to close
		// the story and show the banner.
		Assert.Contains ("banner shows", Then ("back;wait 1"));
		Assert.False (Shown ("Popout") || Example.Find ("Pen").activeSelf || Get <ScenarioSys> ("Events").getIsInScenario ());
		Assert.True (Clickable ("ArrowBtn1") && Clickable ("EventBtn3"));
	}

	[Fact]
	public void MusicAndSoundsSwitchAndAreSaved ()
	{
		// Prefs start with the music muted; the two clicks unmute the music and mute the sounds,
		// and both states are saved.
		string output = Play ("call Settings SetActive true;click SettingBtn0;click SettingBtn1", "MUTEBGM=1");
		Assert.Contains ("　關\" RGBA(1, 1, 1, 1)\n  SettingBtn1", output.Split ("\n> ") [1]);
		Assert.Contains ("♪ SE: Btn_Select\n", output);
		Assert.EndsWith ("開", Get <TextMesh> ("SettingBtn0").text);
		Assert.EndsWith ("關", Get <TextMesh> ("SettingBtn1").text);
		Assert.True (!Get <AudioSource> ("BGM").mute && Get <AudioSource> ("SE").mute);
		Assert.True (PlayerPrefs.GetInt ("MUTEBGM") == 0 && PlayerPrefs.GetInt ("MUTESE") == 1);
	}

	[Theory]
	[InlineData (0)]
	[InlineData (111)]
	public void HomepageAndRating (int rated)
	{
		// GAMERATED values of 0 and 111 take the two rating branches, and either way the pref ends
		// as 111.
		string output = Play ("call Settings SetActive true;click SettingBtn2;click SettingBtn3;call Settings setEnableShowingThanksForRating true;call Settings OnApplicationFocus true", "GAMERATED=" + rated);
		Assert.Contains ("opens http://studio.example/home", output);
		Assert.Equal (rated > 0, output.Contains ("opens http://studio.example/rate") && Clickable ("SettingBtn0"));
		Assert.Equal (rated == 0, Shown ("RateAndReward") && Shown ("ThanksForRating"));
		Assert.Equal (111, PlayerPrefs.GetInt ("GAMERATED"));
	}

	[Fact]
	public void PurchaseFailsAndRestoreFindsNothing ()
	{
		// Combines a saved purchase record, a failed purchase and an empty restore: the record is
		// deleted and three message lines are left.
		Play ("call Settings SetActive true;click SettingBtn4;click SettingBtn8;call Settings showIAPMessages IAPMessages", "PURCHASERECORD=1");
		Assert.True (Get <TextMesh> ("SettingBtn4").text != "已購買" && Clickable ("SettingBtn4"));
		Assert.Equal (3, Get <Text> ("IAPMessages").text.Split ('\n').Length);
		Assert.False (PlayerPrefs.values.ContainsKey ("PURCHASERECORD") || Shown ("Girl"));
		// A second showIAPMessages hides the messages again and brings the girl back.
		Then ("call Settings showIAPMessages IAPMessages");
		Assert.True (!Shown ("IAPMessages") && Shown ("Girl"));
	}

	[Fact]
	public void AboutPageSlidesInAndOut ()
	{
		// screens[0] is Load's output, so [4] follows the SettingBtn5 click, [5] the SettingBtn0
		// click, and [6] the first back.
		string[] screens = Play ("call Girl SetActive false;call Settings SetActive true;call SettingBtn6 setDel;click SettingBtn5;click SettingBtn0;back;back").Split ("\n> ");
		Assert.Contains ("♪ SE: Btn_Next", screens [4]);
		Assert.Contains ("  About:", screens [4]);
		Assert.DoesNotContain ("♪", screens [5]);
		Assert.DoesNotContain ("  About:", screens [6]);
		Assert.True (!Shown ("Settings") && Shown ("Girl"));
		// After the SettingBtn6 click, 16 frames (1 for the click plus 15 for wait 0.25) still
		// show Settings, and 3 more frames hide it.
		Then ("call Settings SetActive true;click SettingBtn5;click SettingBtn6;wait 0.25");
		Assert.True (Shown ("Settings") && !Shown ("About"));
		Then ("wait 0.05");
		Assert.False (Shown ("Settings"));
	}

	[Theory]
	[InlineData (0)]
	[InlineData (1)]
	public void TimeResetPopoutClosesEitherWay (int button)
	{
		Play ("call UI TimeReset");
		Assert.True (Shown ("TimeReset") && !Shown ("Girl") && !Clickable ("MenuBtn0") && !Get <Button> ("FollowUpBtn").enabled);
		// Either button closes the popup and unlocks the menu; only button 1 shows the ending, and
		// only button 0 restores the characters and the follow-up button.
		Then ("click TimeResetBtn" + button);
		Assert.True (!Shown ("TimeReset") && Clickable ("MenuBtn0"));
		Assert.Equal (button == 1, Shown ("Ending"));
		Assert.Equal (button == 0, Shown ("Girl") && Shown ("Mons") && Get <Button> ("FollowUpBtn").enabled);
	}
}
