using UnityEngine;

/// <summary>
/// Radial guages.
/// This counter is used to figure out the velocity of the car controlled by the player and update the place of the images in the GUI.
/// </summary>
public class SpeedReadout : MonoBehaviour 
{
	/// <summary>
	/// How much should the needle be modified to simulate slippage. 
	/// </summary>
	public float NeedleMoverMultiplierAwesome = 1.0f;
	
	/// <summary>
	/// The car in question
	/// </summary>
	public Rigidbody Car;
	
	/// <summary>
	/// The meter's whose angle needs to be updated.
	/// </summary>
	public RotatableGuiItem mphNeedle;

	// Use this for initialization
	void Start () 
	{ 
		// The Car assigned in the inspector is always replaced by the object tagged "Player",
		// which must exist and carry a Rigidbody.
		Car = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only forward and sideways speed count, so vertical motion such as falling does not move
		// the needle.
		Vector2 v2 = new Vector2(Vector3.Dot(Car.rigidbody.velocity, Car.transform.forward), Vector3.Dot(Car.rigidbody.velocity, Car.transform.right));
		// 2.237 converts metres per second to miles per hour: 10 m/s reads as about 22.4 mph.
		float Speed = v2.magnitude * 2.237f;
		// The needle angle in degrees equals mph times the multiplier, so at 1.0 a reading of 90
		// mph turns the needle 90 degrees.
		mphNeedle.angle = (Speed * NeedleMoverMultiplierAwesome);
				
	}
}
