/*
 * Loads every clip under Sounds once at Awake and plays clips by name: one-shot effects on SE,
 * music on BGM, each with its own mute toggle.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioSource BGM;
	public AudioSource SE;
	private AudioClip[] totalClips;

	void Awake ()
	{
		totalClips = Resources.LoadAll <AudioClip> ("Sounds");
	}

	private AudioClip findClip (string clipName)
	{
		for (int i = 0; i < totalClips.Length; ++i)
			if (totalClips [i].name == clipName)
				return totalClips [i];
		Debug.LogError ("SOUND NOT FOUND: " + clipName);
		return null;
	}

	public void PlaySE (string clipName)
	{
		SE.PlayOneShot (findClip (clipName));
	}

	public void changeBGM (string clipName)
	{
		// Asking for the clip already set returns early, so the music is not restarted.
		if (BGM.clip != null && BGM.clip.name == clipName)
			return;
		BGM.clip = findClip (clipName);
		BGM.Play ();
	}

	public void ContPlayElfBGMAfterScenario ()
	{
		changeBGM ("BGM_Elf");
	}

	public void switchBGMMuteSituation ()
	{
		BGM.mute = !BGM.mute;
	}

	public void switchSEMuteSituation ()
	{
		SE.mute = !SE.mute;
	}
}
