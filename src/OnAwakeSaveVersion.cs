using UnityEngine;

public class OnAwakeSaveVersion : MonoBehaviour
{
	
	// Use this for initialization
	void Awake ()
	{
		// Runs in Awake, so the label's text must already be set in the scene.
		PlayerPrefs.SetString( "VersionNumber", GetComponent< UILabel >().text );
	}
}
