/*
 * Checks that the player stops inside a stop-sign zone. Entering tells the car's MinSpeed script
 * that a stop is expected, and staying marks a stop once speed drops below 2. Leaving either
 * grants the perfect-stop achievement or records a violation with the score sheet, pop-up, race
 * timer and instructor, then releases MinSpeed.
 */
using UnityEngine;

public class StopSign : MonoBehaviour 
{
	public Rigidbody Car;
	private MinSpeed minScript;
	private bool HasStopped;
	public bool GetHasStopped()
	{ 
		return HasStopped;
	}
	
	private RaceTimer race;
	private InstructorSounds instruct;
	
	// Use this for initialization
	void Start () 
	{
		
		GameObject inst = GameObject.FindGameObjectWithTag("Instructor");
		
		Car = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();
		if(inst)
		{
			instruct = inst.GetComponent<InstructorSounds>();	
		}
		minScript = Car.gameObject.GetComponent<MinSpeed>();
		GameObject RaceObject = GameObject.FindGameObjectWithTag("RaceTimer");
		if(RaceObject)
		{
			race = RaceObject.GetComponent<RaceTimer>();	
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			if(minScript)
			{
				minScript.SetStopping(true);
				minScript.SetBreakingPoint(false);
			}
		}
	}
	
	public void PlayGreenLight()
	{
	}
	
	void OnTriggerStay(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			if(!HasStopped)
			{
				if(Car.velocity.magnitude < 2.0f)
				{
					HasStopped = true;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			if(HasStopped)
			{
				Debug.Log("Stop sign is appeased");
				Achievements.Instance().PerfectStop();
				// Cleared on exit so the next pass must stop again.
				HasStopped = false;	
			}
			else
			{
				// This static counter is how a missed stop reaches NumStopFailsLevelReset, which
				// shows the fail menu and freezes time once the counter reaches FailsAllowed.
				NumStopFailsLevelReset.NumFails++;
				Debug.Log("Stop sign will eat your soul");
				ScoreSheet s = ScoreSheet.Instance();
				if(s)
				{
					s.IncTrafficViolations();
				}

				PopUpWrongMessage p = PopUpWrongMessage.Instance();
				if(p)
				{
					p.RanStopSign();
				}
				
				if(race)
				{
					race.IncStopFails();
				}
				if(instruct)
				{
					instruct.PlayMissedLight();
					if(instruct.isDunkDriving)
					{
						Achievements.Instance().MissedStopSign();
					}
				}
			}
			if(minScript)
			{
				minScript.SetStopping(false);
			}
		}
	}
	
}
