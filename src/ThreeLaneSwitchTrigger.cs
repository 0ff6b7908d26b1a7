using UnityEngine;

/// <summary>
/// Switch for three lanes.
/// </summary>
public class ThreeLaneSwitchTrigger : MonoBehaviour 
{
	/// <summary>
	/// Possible lane types that player can drive to to get points
	/// </summary>
	public enum LaneType
	{
		None = 0,
		Left = 1,
		Right = 2,
		Middle = 3,
		/// <summary>
		/// StartTrigger and ResetTrigger take 4 and 5 after Middle.
		/// </summary>
		StartTrigger,
		ResetTrigger
	}
	
	/// <summary>
	/// The type of lane
	/// </summary>
	public LaneType Type = LaneType.None;
	
	public bool ShouldPlay = true;
	
	/// <summary>
	/// The lane switch that owns this trigger.
	/// </summary>
	/// <value>
	/// The parent.
	/// </value>
	public ThreeLaneSwitch parent {get;set;}
	
	void OnTriggerEnter(Collider col)
	{
		// Copied for any collider that enters, not only the player, and throws if parent has not
		// been set by ThreeLaneSwitch.Start.
		parent.ShouldPlaySound = ShouldPlay;
		if(col.gameObject.tag == "Player")
		{
			parent.TriggerHit(Type);
		}
	}
}
