/*
 * Plays the audio source's assigned clip once every time this is enabled.
 */
using UnityEngine;

public class OnEnablePlaySound : MonoBehaviour {
	
	void OnEnable () 
	{
	
		audio.PlayOneShot(audio.clip);
	}
}
