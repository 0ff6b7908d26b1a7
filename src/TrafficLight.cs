/*
 * Runs one light's colour cycle on a timer. The TrafficLightState holds the current colour and how
 * long it lasts, and calls back to swap this renderer's material.
 */
using UnityEngine;

public class TrafficLight : MonoBehaviour
{
	public Material greenMaterial;
	public Material yellowMaterial;
	public Material redMaterial;
	
	public float greenDuration = 5.0f;
	public float yellowDuration = 2.0f;
	public float redDuration = 5.0f;
	public float startingRedTime = 1.0f;
	
	public TrafficLightState state;
	
	public TrafficLightState.LightState initialState;
	
	private float mTrafficTimer;
	private MeshRenderer mMeshRenderer;
	
	// Use this for initialization
	void Start ()
	{
		// Initialize meshRenderer
		mMeshRenderer = GetComponent<MeshRenderer>();
		
		// The renderer must be fetched first, because this constructor already applies a material.
		// With red first, redDuration 5 and startingRedTime 1, the first red lasts 4 seconds.
		state = new TrafficLightState(this, initialState);
		
		// A starting red light begins with startingRedTime already elapsed
		if(state.GetState() == (int)TrafficLightState.LightState.Red)
			mTrafficTimer = startingRedTime;
	}
	
	void Update()
	{
		mTrafficTimer += Time.deltaTime;

		if(mTrafficTimer >= state.Duration)
		{	
			state.ChangeLight();
			// Any time past the duration is dropped rather than carried over.
			mTrafficTimer = 0;
		}
	}
	
	public void ChangeLight(Material newColor)
	{
		mMeshRenderer.material = newColor;
	}
	
	public int GetState()
	{
		return state.GetState();
	}
}
