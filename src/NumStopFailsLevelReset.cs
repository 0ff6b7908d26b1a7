using UnityEngine;


public class NumStopFailsLevelReset : MonoBehaviour 
{
	/// <summary>
	/// The number of times the player has missed the sign.
	/// </summary>
	public static int NumFails;
	/// <summary>
	/// The fail menu.
	/// This should be included on an empty gameObject that has this fail menu added to the list.
	/// </summary>
	public GameObject FailMenu;
	/// <summary>
	/// The number of times the player gets to miss the sign before they are forced to start the level over.
	/// </summary>
	public int FailsAllowed = 1;
	
	// Use this for initialization
	void Start () 
	{
		// Static count is cleared when the level starts; stop signs add to it.
		NumFails = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Checked every frame, so the menu is re-activated and time kept at zero for as long as
		// fails stay at or above the limit.
		if(NumFails >= FailsAllowed)
		{
			FailMenu.SetActiveRecursively(true);
			Time.timeScale = 0.0f;
		}
		
	}
	
	void OnDestroy()
	{
		Time.timeScale = 1.0f;
	}
}
