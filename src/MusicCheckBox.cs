/*
 * Toggles the scene's music and stores the choice in the PlayerPrefs key MusicStatus, with 1 for
 * on and 0 for off; an X mark shows while muted.
 */
using UnityEngine;

public class MusicCheckBox : NGUIButton {
	public AudioSource MusicInThisScene;
	public GameObject XMark;

	void Start()
	{
		// A missing key reads as -1 here, so music plays by default.
		if(PlayerPrefs.GetInt("MusicStatus", -1) == 0)
		{
			MusicInThisScene.Pause();
			XMark.SetActiveRecursively(true);
		}
		else
			XMark.SetActiveRecursively(false);
	}

	public override void DoWork()
	{
		
		int val = PlayerPrefs.GetInt("MusicStatus", 1);
		if(val == 0)
		{
			MusicInThisScene.Play();
			PlayerPrefs.SetInt("MusicStatus", 1);
			XMark.SetActiveRecursively(false);
		}
		else if(val == 1)
		{
			MusicInThisScene.Pause();
			PlayerPrefs.SetInt("MusicStatus", 0);
			XMark.SetActiveRecursively(true);
		}
		
	}
}
