/*
 * Restores normal game speed on start, undoing a zero time scale.
 */
using UnityEngine;

public class ResetTimeScale : MonoBehaviour {
	
	void Start () {
		Time.timeScale=1;
	}
	
	void Update () {
		
	}
}
