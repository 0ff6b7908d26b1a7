/*
 * Per-cone flag that CollisionCounter sets so each cone counts once.
 */
using UnityEngine;


public class ConeHasBeenHit : MonoBehaviour 
{
	public bool HasBeenHit;
}
