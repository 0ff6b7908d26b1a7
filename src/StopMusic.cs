using UnityEngine;

public class StopMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    // An unset key defaults to 1, so the music keeps playing.
	    if(PlayerPrefs.GetInt("MusicStatus", 1) != 1)
		{
			audio.Stop();
		}
	}
}
