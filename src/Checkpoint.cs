/*
 * Links checkpoints into a chain in which only a ready checkpoint reacts to the player. Passing a
 * ready checkpoint plays the instructor script, readies the next and secondary checkpoints, and
 * clears its own readiness. The first checkpoint starts ready and drives the RaceTimer.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour 
{
	public bool firstCheckpoint;
	
	private bool isReady;
	public Checkpoint nextCheckpoint;
	public Checkpoint secondaryCheckpoint;
	
	RaceTimer raceTimer;
	InstructorSounds instruct;
	
	// Use this for initialization
	void Start () 
	{
		GameObject inst = GameObject.FindGameObjectWithTag("Instructor");
		if(inst)
		{
			instruct = inst.GetComponent<InstructorSounds>();	
		}
		
		if(firstCheckpoint)
		{
			GameObject RaceObject = GameObject.FindGameObjectWithTag("RaceTimer");
			if(RaceObject)
			{
				raceTimer = RaceObject.GetComponent<RaceTimer>();	
			}
			isReady = true;
		}
	}
	
	public void BeReady()
	{
		isReady = true;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
		{
		    // A checkpoint reacts once per readiness, so driving back through it does nothing
		    // until an earlier checkpoint readies it again.
		    if(isReady)
			{
				Debug.Log("Checkpoint");
				if(instruct)
				{
					instruct.PlayScript();
				}
				
				if(nextCheckpoint)
				{
					nextCheckpoint.BeReady();
				}
				if(secondaryCheckpoint)
				{
					secondaryCheckpoint.BeReady();
				}
				// The first pass starts the race, and each later pass saves a lap with the car's
				// current damage.
				if(firstCheckpoint)
				{
					if(raceTimer)
					{
						if(raceTimer.GetRacing())
						{
							
							CarDamage damage = col.transform.root.GetComponent<CarDamage>();
							if(raceTimer)
							{
								raceTimer.SaveTime(damage.GetDamage());
								
							}
						}
						else
						{
							raceTimer.SetRacing(true);
							
						}
					}
				}
				isReady = false;
			}
		}
	}
}
