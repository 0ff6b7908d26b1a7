using UnityEngine;

/// <summary>
/// Arrow monitor.
/// This class activates and deactivates the correct path trigger (collider) when an arrow is spawned for the player.
/// </summary>
public class ArrowMonitor : MonoBehaviour 
{

	public GameObject rightPathTrigger;
	public GameObject leftPathTrigger;
	
	public GameObject leftSign;
	public GameObject rightSign;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	/// <summary>
	/// Updates the path triggers by looking at which sign is active and enabling the cooresponding path.
	/// </summary>
	void Update () 
	{
		// Left wins if both signs are active; if neither is, the triggers keep their last state.
		if(leftSign.active)
		{
			rightPathTrigger.active = false;
			leftPathTrigger.active = true;
		}
		else if(rightSign.active)
		{
			rightPathTrigger.active = true;
			leftPathTrigger.active = false;
		}
	}
}
