using UnityEngine;

public class CompletionGUIMouse : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Freezes game time while this completion screen is shown; ResetTimeScale restores it.
		Time.timeScale=0;
	}
}
