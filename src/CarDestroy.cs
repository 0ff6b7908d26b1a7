using UnityEngine;

/// <summary>
/// Car destroy.
/// This class destroyed oncoming traffic that stopped to lat people pass for some confusing reason.
/// </summary>
public class CarDestroy : MonoBehaviour 
{
	public Transform SpawnPos;
	public GameObject Prefab;
	
	public PiecewiseBezier bez;//new AI should follow.
	
	public int rotation = 90;
	
	/// <summary>
	/// OnTriggerEnters the specified col.
	/// If the car is of the given tag, it will delected that car and spawn a new ai to replace it.
	/// The new car is rotated around the up axis by the given rotation.
	/// </summary>
	/// <param name='col'>
	/// Col.
	/// </param>
	void OnTriggerEnter(Collider col)
	{
		// Only objects tagged "Car" are replaced; Prefab must carry CarAI and bez a BezierNode.
		if(col.tag == "Car")
		{
			Destroy(col.gameObject);
			GameObject go = Instantiate(Prefab, SpawnPos.position, Quaternion.identity) as GameObject;
			// The new car is turned about the up axis by rotation degrees, 90 by default.
			go.transform.localRotation = Quaternion.Euler(Vector3.up * rotation);
			CarAI ai = go.GetComponent<CarAI>();
			ai.path = bez;
			ai.curLane = bez.GetComponent<BezierNode>();
		}
	}
}
