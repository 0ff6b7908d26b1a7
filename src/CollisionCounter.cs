using UnityEngine;

/// <summary>
/// Used to count collisions with objects.
/// After a certain amount, the player is shown the fail menu.
/// </summary>
public class CollisionCounter : MonoBehaviour 
{
	/// <summary>
	/// The object to count collisions with
	/// </summary>
	public string ObjectTag;
	/// <summary>
	/// The message to display when player has exited the level
	/// </summary>
	public string MessageToDisplay;
	/// <summary>
	/// Should the simulator end when the collision count is broken
	/// </summary>
	public bool CanFail;
	/// <summary>
	/// The gameobject with the fail menu attached.
	/// </summary>
	public GameObject FailMenu;
	/// <summary>
	/// Used to destroy itself and stop the collision counting when not important
	/// </summary>
	public bool DoCount = true;
	
	/// <summary>
	/// THe number of objects that should be run into before the game ends.
	/// </summary>
	public int NumHitsAllowed = 10;
	
	/// <summary>
	/// Static, so every counter in the scene shares one total; each one's Start resets it to zero.
	/// </summary>
	static uint Count = 0;
	public void ResetCount()
	{
		Count = 0;
	}
	
	void Start()
	{
		ResetCount();
		// Even a counter that destroys itself has already reset the shared count.
		if(!DoCount)
		{
			Destroy(this);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == ObjectTag)
		{
			// Hits during a fade are ignored and do not mark the cone, so it can still count
			// later.
			if(!FadeStage.Instance().IsFading())
			{
				ConeHasBeenHit cone = collision.gameObject.GetComponent<ConeHasBeenHit>();
				// Each cone counts at most once; the object with ObjectTag must carry
				// ConeHasBeenHit.
				if(!cone.HasBeenHit)
				{
					cone.HasBeenHit = true;
					Count++;

					ScoreSheet s = ScoreSheet.Instance();
					if(s)
					{
						s.ConeHit();
					}
					
					if(InstructorSounds.Instance().isDunkDriving)
					{
						InstructorSounds.Instance().PlayDrunkConeHit((int)Count);
						Achievements.Instance().HitDrunkCones((int)Count);
					}
					else
					{
						InstructorSounds.Instance().PlayConeHit();
					}
					if(CanFail)
					{
						// With the default of 10, the tenth distinct cone opens the fail menu and
						// freezes time.
						if(Count >= NumHitsAllowed)
						{
							FailMenu.SetActiveRecursively(true);
							Time.timeScale = 0.0f;
						}
					}
				}
			}
		}
	}
	
	public static uint GetCount()
	{
		return Count;
	}

	void OnDestroy()
	{
		// Leaving the scene always unfreezes time, whatever froze it.
		Time.timeScale = 1.0f;
	}
}
