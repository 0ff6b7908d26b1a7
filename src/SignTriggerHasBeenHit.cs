using UnityEngine;

/// <summary>
/// Sign has been hit.
/// These are children of the sign switches. This tells the switching level objects that this trigger was hit with the player.
/// </summary>
public class SignTriggerHasBeenHit : MonoBehaviour 
{
	/// <summary>
	/// Used by the sign switch to get the state of this object.
	/// </summary>
	public bool HasBeenHit;
	
	/// <summary>
	/// Only records the hit; SignSwitch reads and clears the flag.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			HasBeenHit = true;
		}
	}
}
