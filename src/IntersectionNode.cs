/*
 * Maps traffic light colours onto lane stop and slow-down flags every frame. The main light drives
 * lane1 and lane2, and the optional left light drives leftLane. The BezierNode lanes read these
 * flags. Any lane left unassigned is skipped.
 */
using UnityEngine;

public class IntersectionNode : MonoBehaviour
{
	public TrafficLightManager manager;
	
	// For configuration
	public BezierNode lane1;
	public BezierNode lane2;
	public BezierNode leftLane;
	public TrafficLight trafficLight;
	public TrafficLight leftTrafficLight;
	private int mCurrentState;
	private int mCurrentLeftState;
	
	// Use this for initialization
	void Start ()
	{
		// Each lane that is present is marked as controlled by a light.
		if(lane1 != null)
			lane1.SetLight(true);
		if(lane2 != null)
			lane2.SetLight(true);
		if(leftLane != null)
			leftLane.SetLight(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// trafficLight has no null check, so every node needs one.
		mCurrentState = trafficLight.GetState();

		// Without a left light, leftLane keeps whatever flags it had.
		if(leftTrafficLight != null)
		{
			mCurrentLeftState = leftTrafficLight.GetState();
			switch(mCurrentLeftState)
			{
				case (int)TrafficLightState.LightState.Green:
					if(leftLane != null)
					{
						leftLane.shouldStopAtEnd = false;
						leftLane.slowDownAtEnd = false;
					}
					break;
				case (int)TrafficLightState.LightState.Yellow:
					// Yellow only sets slowDownAtEnd, and red only sets shouldStopAtEnd. During
					// red, slowDownAtEnd is still true from yellow, and green clears both.
					if(leftLane != null)
					{
						leftLane.slowDownAtEnd = true;
					}
					break;
				case (int)TrafficLightState.LightState.Red:
					if(leftLane != null)
					{
						leftLane.shouldStopAtEnd = true;
					}
					break;
			}
		}

		switch(mCurrentState)
		{
			case (int)TrafficLightState.LightState.Green:
				if(lane1 != null)
				{
					lane1.shouldStopAtEnd = false;
					lane1.slowDownAtEnd = false;
				}
				if(lane2 != null)
				{
					lane2.shouldStopAtEnd = false;
					lane2.slowDownAtEnd = false;
				}
				break;
			case (int)TrafficLightState.LightState.Yellow:
				if(lane1 != null)
				{
					lane1.slowDownAtEnd = true;
				}
				if(lane2 != null)
				{
					lane2.slowDownAtEnd = true;
				}
				break;
			case (int)TrafficLightState.LightState.Red:
				if(lane1 != null)
				{
					lane1.shouldStopAtEnd = true;
				}
				if(lane2 != null)
				{
					lane2.shouldStopAtEnd = true;
				}
				break;
		}
	}
}
