using UnityEngine;
using System.Collections.Generic;

public class IntersectionCorners : MonoBehaviour
{
	public IntersectionCorners[] possibleRoutes;
	public TrafficLight light;
	
	private List<Collider> peopleList;
	
	// Use this for initialization
	void Start ()
	{
		peopleList = new List<Collider>();
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Waiting people get a new route once the light is green, or at once when there is no
		// light; a route back to this corner is picked again on the next frame.
		if(light != null)
		{
			int state = light.GetState();				
			if(state == (int)TrafficLightState.LightState.Green)
			{	
				AssignRoute();
			}	
		}
		else
			AssignRoute();
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Person")
		{
			if(!peopleList.Contains(col))
			{
				// Only people whose current route ends at this corner are stopped here. People
				// just passing through are ignored.
				if(col.GetComponent<PersonMove>().GetRoute() == transform.position)
				{
					peopleList.Add(col);
					// set the person to stop walking
					col.GetComponent<PersonMove>().SetWalking(false);
				}
			}
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.tag == "Person")
		{
			if(peopleList.Contains(col))
			{
				peopleList.Remove(col);
			}
		}
	}
	
	void AssignRoute()
	{
		if(peopleList.Count > 0)
		{
			foreach(Collider c in peopleList)
			{
				if(c.GetComponent<PersonMove>().GetRoute() != transform.position)
					continue;
				// The route can be picked at random from the same corner again if that corner is
				// listed in possibleRoutes.
				int randNum = Random.Range(0, possibleRoutes.Length);
				c.GetComponent<PersonMove>().SetRoute(possibleRoutes[randNum].transform.position, light);
			}
		}
	}
}
