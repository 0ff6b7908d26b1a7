/*
 * Destroys any object tagged RockSlide that collides with this object.
 */
using UnityEngine;

public class RockDestroyer : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
    {
	
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "RockSlide")
        {
            Destroy(other.gameObject);
        }
    }
	
	
}
