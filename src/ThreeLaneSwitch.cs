using UnityEngine;

/// <summary>
/// Three lane switch.
/// This class opens and closes each of the lanes at a given time.
/// </summary>
public class ThreeLaneSwitch : MonoBehaviour 
{
	/// <summary>
	/// The left light is red.
	/// These are the lights that are active when the given lane is not chosen by the simulator
	/// </summary>
	public GameObject LeftRed;
	/// <summary>
	/// The middle light is red
	/// </summary>
	public GameObject MiddleRed;
	/// <summary>
	/// The right light is red
	/// </summary>
	public GameObject RightRed;
	/// <summary>
	/// The left light is green
	/// These are the lights that are active when the given lane is chosen by the simulator. This is mostly for reference to the experementers
	/// </summary>
	public GameObject LeftGreen;
	/// <summary>
	/// The middle light is green.
	/// </summary>
	public GameObject MiddleGreen;
	/// <summary>
	/// The right light is green
	/// </summary>
	public GameObject RightGreen;
	
	/// <summary>
	/// The left lane collider.
	/// This is a box collider that the simulator is supposed to drive to on sucess.
	/// </summary>
	public ThreeLaneSwitchTrigger LeftLaneTrigger;
	/// <summary>
	/// The middle lane collider
	/// </summary>
	public ThreeLaneSwitchTrigger MiddleLaneTrigger;
	/// <summary>
	/// The right lane collider
	/// </summary>
	public ThreeLaneSwitchTrigger RightLaneTrigger;
	
	/// <summary>
	/// The start trigger
	/// This is used to open lanes when the player made it to the lane tirrigger without being detected.
	/// </summary>
	public ThreeLaneSwitchTrigger StartTrigger;

	/// <summary>
	/// The reset trigger
	/// This is used to reset all lanes when the player reaches a given distance post initial trigger.
	/// </summary>
	public ThreeLaneSwitchTrigger ResetTrigger;
	
	/// <summary>
	/// Determines which lane should be selected.
	/// </summary>
	ThreeLaneSwitchTrigger.LaneType LaneNeeded;

	/// <summary>
	/// Whether the message should be played if the player missed the lane.
	/// </summary>
	public bool ShouldPlaySound = true;
	
	
	
	// Use this for initialization
	void Start () 
	{
		// Every trigger reports to this switch, so all five must be assigned.
		LeftLaneTrigger.parent = this;
		RightLaneTrigger.parent = this;
		MiddleLaneTrigger.parent = this;
		StartTrigger.parent = this;
		ResetTrigger.parent = this;
		
		// Starts with all lanes red and no lane required.
		ResetLanes();
		
	}
	
	/// <summary>
	/// Called when a trigger box is hit by the player.
	/// </summary>
	/// <param name='t'>
	/// The type of lane the player hit
	/// </param>
	public void TriggerHit(ThreeLaneSwitchTrigger.LaneType t)
	{
		switch(t)
		{
			case ThreeLaneSwitchTrigger.LaneType.StartTrigger:
			SetNewLane();
			break;
		
			case ThreeLaneSwitchTrigger.LaneType.ResetTrigger:
			ResetLanes();
			break;
			
			default:
			LaneTriggerHit(t);
			break;
		}
	}
	
	/// <summary>
	/// Determines whether the lane is correct and was hit and resets the needed lane type.
	/// </summary>
	/// <param name='t'>
	/// T.
	/// </param>
	public void LaneTriggerHit(ThreeLaneSwitchTrigger.LaneType t)
	{
		// With no lane required, lane triggers are ignored; the first lane reached after a start
		// decides the result.
		if(LaneNeeded != ThreeLaneSwitchTrigger.LaneType.None)
		{
			if(LaneNeeded == t)
			{
				Debug.Log("You done good there");
				Achievements.Instance().CorrectLaneChosen();
			}
			else
			{
				// Static counter shared with RaceTimer's score sheet.
				RaceTimer.LanesMissed++;
				
				InstructorSounds inst = InstructorSounds.Instance();
				
				if(inst)
				{
					if(ShouldPlaySound)
					{
						inst.PlayWrongLane();
					}
				}
				
				// After a wrong lane all triggers are set to play again.
				LeftLaneTrigger.ShouldPlay = true;
				RightLaneTrigger.ShouldPlay = true;
				MiddleLaneTrigger.ShouldPlay = true;
				Debug.Log("Family of 4 dead");
			}
			// Cleared after either outcome so one start is judged once.
			LaneNeeded = ThreeLaneSwitchTrigger.LaneType.None;
		}	
	}
	
	/// <summary>
	/// Sets the lane to accept.
	/// </summary>
	/// <param name='t'>
	/// T.
	/// </param>
	public void SetLane(ThreeLaneSwitchTrigger.LaneType t)
	{
		switch(t)
		{
			case ThreeLaneSwitchTrigger.LaneType.Left:
				LeftRed.active = false;
				LeftGreen.active = true;
				break;
			case ThreeLaneSwitchTrigger.LaneType.Middle:
				MiddleRed.active = false;
				MiddleGreen.active = true;
				break;
			case ThreeLaneSwitchTrigger.LaneType.Right:
				RightGreen.active = true;
				RightRed.active = false;
				break;
			default:
				break;
		}
		
		// Start and reset types fall through without changing lights but are still stored as the
		// needed lane.
		LaneNeeded = t;
	}
	
	/// <summary>
	/// Sets all lanes to red.
	/// </summary>
	public void ResetLanes()
	{
		// Reaching the reset while a lane is still needed counts as a miss, since no lane trigger
		// was passed.
		if(LaneNeeded != ThreeLaneSwitchTrigger.LaneType.None)
		{
			RaceTimer.LanesMissed++;
		}
		
		RightGreen.active = false;
		MiddleGreen.active = false;
		LeftGreen.active = false;
		RightRed.active = true;
		MiddleRed.active = true;
		LeftRed.active = true;
		
		LaneNeeded = ThreeLaneSwitchTrigger.LaneType.None;
	}
	
	/// <summary>
	/// Sets a new lane.
	/// </summary>
	public void SetNewLane()
	{
		// A start is ignored while a lane is still pending, so repeated start hits do not draw a
		// new lane.
		if(LaneNeeded != ThreeLaneSwitchTrigger.LaneType.None)
		{
			return;
		}
		
		ResetLanes();
		// 0 to 12: 0-5 gives Left (6 in 13), 6 gives Middle (1 in 13), 7-12 gives Right (6 in 13).
		int random = Random.Range(0, 13);
		if(random <= 5)
		{
			SetLane(ThreeLaneSwitchTrigger.LaneType.Left);
		}
		else if(random == 6)
		{
			SetLane(ThreeLaneSwitchTrigger.LaneType.Middle);
		}
		else if(random >= 7)
		{
			SetLane(ThreeLaneSwitchTrigger.LaneType.Right);
		}
	}
}
