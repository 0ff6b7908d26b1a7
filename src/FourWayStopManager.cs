using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FourWayStopManager : MonoBehaviour
{
	public bool mWaitingForCar;
	private Transform mCarWaitingOn;
	public Queue<Transform> carQ = new Queue<Transform>();
	
	/// <summary>
	/// Releases one car at a time, and only after the released car reports leaving through
	/// RemoveCar.
	/// </summary>
	void Update()
	{
		// Check queue for cars and send off the next car in the queue
		if(!mWaitingForCar && carQ.Count > 0)
		{
			Debug.Log("Send off car");
			mCarWaitingOn = carQ.Dequeue();
			mWaitingForCar = true;
			// tell the car next to start moving
			CarAI car = mCarWaitingOn.GetComponent<IntersectionManagerOnCar>().carAI;
			if(car != null)
				car.ContinueMovement();
		}
	}
	
	/// <summary>
	/// Returns true when another car has already been released and has not yet left. The caller
	/// then halts the entering car. A car already in the queue is not added twice.
	/// </summary>
	public bool AddCar(Transform transform)
	{
		Debug.Log("AddCar");

		if(!carQ.Contains(transform))
		{
			carQ.Enqueue(transform);
		}
		
		return mWaitingForCar;
	}
	
	/// <summary>
	/// Only the released car frees the intersection. An exit by any other car is ignored.
	/// </summary>
	public void RemoveCar(Transform transform)
	{
		Debug.Log("RemoveCar");
		if(mCarWaitingOn != null && mCarWaitingOn == transform)
		{
			mWaitingForCar = false;
		}
		else
			Debug.Log("This is not the car we were looking for");
	}
}
