/*
 * Freezes scaled time on start, pausing physics and deltaTime-based motion.
 */
using UnityEngine;

public class StopTime : MonoBehaviour {
	
	void Start () {
		Time.timeScale=0;
	}
	
	void Update () {
		
	}
}
