/*
 * Holds a light's place in the cycle Green to Yellow to Red and back to Green. It also holds the
 * duration and material for that colour, which are taken from the owning TrafficLight.
 */
using UnityEngine;

[System.Serializable]
public class TrafficLightState
{
	public enum LightState
	{
		Green,
		Yellow,
		Red
	};
	
	private LightState state;
	private float duration;
	private Material lightMaterial;
	
	private TrafficLight mOwner;
	
	public TrafficLightState(TrafficLight owner, LightState initialState)
	{
		mOwner = owner;
		state = initialState;
		// Steps back one colour so the ChangeLight call below lands on initialState itself. For
		// example, Red becomes Yellow here, then advances to Red and loads redDuration and
		// redMaterial.
		switch(state)
		{
		case LightState.Green:
			state = LightState.Red;
			break;
		case LightState.Yellow:
			state = LightState.Green;
			break;
		case LightState.Red:
			state = LightState.Yellow;
			break;
		}
		ChangeLight();
	}
	
	public float Duration
	{
		get
		{
			return duration;
		}
	}
	
	public void ChangeLight()
	{
		switch(state)
		{
		case (LightState.Green):
			state = LightState.Yellow;
			duration = mOwner.yellowDuration;
			lightMaterial = mOwner.yellowMaterial;
			break;
		case (LightState.Yellow):
			state = LightState.Red;
			duration = mOwner.redDuration;
			lightMaterial = mOwner.redMaterial;
			break;
		case (LightState.Red):
			state = LightState.Green;
			duration = mOwner.greenDuration;
			lightMaterial = mOwner.greenMaterial;
			break;
		}
		
		// Pushes the new material onto the owner's mesh.
		mOwner.ChangeLight(lightMaterial);
	}

	public int GetState()
	{
		return (int)state;
	}
}
