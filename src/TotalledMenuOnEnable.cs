/*
 * When enabled, blocks car input and turns on the player's particle emission, then freezes time
 * after TimeBeforeTimeScaleStop seconds. Destroying it restores input and normal time.
 */
using UnityEngine;

public class TotalledMenuOnEnable : MonoBehaviour 
{  
	bool isTotalled = false;
	public float TimeBeforeTimeScaleStop = 2.0f;
	float Timer = 0.0f;
	
	// Update is called once per frame
	void Update () 
	{
		if(isTotalled)
		{
			// The delay is counted in scaled deltaTime, so it runs at game speed until the freeze.
			if(Timer >= TimeBeforeTimeScaleStop)
			{
				Time.timeScale = 0.0f;
			}
			else
			{
				Timer += Time.deltaTime;
			}
		}
	}
	
	void OnEnable()
	{
    	CarMain.AllowInput = false;
		CarMainDrunkDriving.AllowInput = false;
		isTotalled = true;
    	GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<ParticleSystem>().enableEmission = true;
	}
	
	void OnDestroy()
	{
    	CarMain.AllowInput = true;
		CarMainDrunkDriving.AllowInput = true;
		Time.timeScale = 1.0f;
	}
}
