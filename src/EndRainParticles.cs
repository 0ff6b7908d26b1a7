using UnityEngine;

public class EndRainParticles : MonoBehaviour {
	
	public GameObject rainParticle1;
	public GameObject rainParticle2;
	public GameObject rainTexture;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider coll){
		if (coll.gameObject.tag == "Player")
		{
			// Turns off both rain particle objects and the rain texture once the player drives
			// through.
			rainParticle1.active = false;
			rainParticle2.active = false;
			rainTexture.active = false;
		}
	}
}
