/*
 * Pauses and resumes a car at four-way stops. When the trigger on this object meets a collider
 * tagged "Intersection", it queues this transform with that object's FourWayStopManager. On
 * leaving, it resumes the parent CarAI and asks the manager to release it.
 */
using UnityEngine;

public class IntersectionManagerOnCar : MonoBehaviour
{
	public CarAI carAI;
	// Use this for initialization
	void Start ()
	{
		carAI = this.transform.parent.GetComponent<CarAI>();
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Intersection")
		{
			Debug.Log("Found Intersection");
			FourWayStopManager fourwaymanager = collider.gameObject.GetComponent<FourWayStopManager>();
			// AddCar returns whether the manager is still busy with another car, so the car halts
			// only when it must wait its turn.
			if(fourwaymanager != null && (fourwaymanager.AddCar(this.transform)))
			{
				if(carAI != null)
					carAI.HaltMovement();
			}
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.tag == "Intersection")
		{
			Debug.Log("Leaving Intersection");
			// tell the car it can start moving again.
			if(carAI != null)
				carAI.ContinueMovement();
	
			FourWayStopManager fourwaymanager = collider.gameObject.GetComponent<FourWayStopManager>();
			if(fourwaymanager != null)
			{
				fourwaymanager.RemoveCar(this.transform);
			}
		}
	}
}
