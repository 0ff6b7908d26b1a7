using UnityEngine;

public class ActivateLapTrigger : MonoBehaviour 
{

	public GameObject lapTrigger;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			// The lap trigger stays on after the player passes; nothing here turns it back off.
			lapTrigger.active = true;
		}
	}
}
