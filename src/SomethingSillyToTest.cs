using UnityEngine;

public class SomethingSillyToTest : MonoBehaviour 
{
	float time;
	
	// The start time is read once the scene runs, as the engine's time cannot be read from a constructor.
	void Start ()
	{
		time = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Whole seconds elapsed are shown, so 3.7 seconds displays as 3.
		guiText.text = ((int)(Time.time - time)).ToString();
	}
}
