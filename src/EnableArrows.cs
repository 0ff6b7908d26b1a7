using UnityEngine;

public class EnableArrows : MonoBehaviour {
	
	public GameObject arrows;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider coll){
		// Only the object tagged Player shows the arrows; other colliders are ignored.
		if (coll.gameObject.tag == "Player")
		{
			Debug.Log("HIT");
			arrows.SetActiveRecursively(true);
		}
	}
}
