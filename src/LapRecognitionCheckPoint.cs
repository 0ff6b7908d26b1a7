/*
 * Reports a checkpoint to LapRecognition once per lap; LapRecognition clears HasBeenHit at each
 * completed lap.
 */
using UnityEngine;

public class LapRecognitionCheckPoint : MonoBehaviour 
{
		
	public bool HasBeenHit;
	void OnTriggerEnter( Collider col )
	{
        if (col.gameObject.tag == "Player" && !HasBeenHit)
        {
            Debug.Log("CheckHit");

            HasBeenHit = true;
            LapRecognition.Instance().Check();
        }
	}
}
