/*
 * On click, asks the linked PauseMenu to unpause.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour {

	public PauseMenu menu;
	
	void OnClick()
	{
		menu.UnPause();
	}
}
