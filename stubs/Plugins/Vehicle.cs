// Stand-in for the vehicle package that drives the player's car: the members the game scripts call. The car's
// damage is the sum of the impact speeds of the collisions it received.
using UnityEngine;

public class CarControl : MonoBehaviour
{
	public float maxSpeed = 100f;
}

public class CarSettings : MonoBehaviour
{
	public float espLevel;
}

public class CarDamage : MonoBehaviour
{
	float damage;

	void OnCollisionEnter(Collision collision)
	{
		damage += collision.relativeVelocity.magnitude;
	}

	public float GetDamage()
	{
		return damage;
	}
}

public class CarSounds : MonoBehaviour
{
}

public class CarMain : MonoBehaviour
{
	public static bool AllowInput = true;
}

public class CarMainDrunkDriving : MonoBehaviour
{
	public static bool AllowInput = true;
}
