using UnityEngine;

public class EndSnowTrigger : MonoBehaviour {
	
	public GameObject snowParticle1;
	public GameObject snowParticle2;
	public GameObject snowParticle3;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider coll){
		if (coll.gameObject.tag == "Player")
		{
			// Turns off all three snow particle objects once the player drives through this
			// trigger.
			snowParticle1.active = false;
			snowParticle2.active = false;
			snowParticle3.active = false;
		}
	}
}
