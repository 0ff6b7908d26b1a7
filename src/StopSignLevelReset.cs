/*
 * Ends each lane-switch attempt at a stop zone. Entering the zone turns its end light red and
 * marks the light as missed. Stopping inside it, at a speed under 0.2, clears that mark and turns
 * the light green. It also moves the car back to its starting pose, counts a new try and plays the
 * instructor script. Leaving without having stopped plays the missed-light sound.
 */
using UnityEngine;

public class StopSignLevelReset : MonoBehaviour
{
	public static bool HasStopped = false;
	bool missedLight;
    public GameObject endLightGreen;
    public GameObject endLightRed;
    public Rigidbody Car;
    Vector3 StartingPosition;
    Vector3 StartingForwardPosition;
    InstructorSounds instruct;

    void Start()
    {
        StartingPosition = Car.gameObject.transform.position;
        StartingForwardPosition = Car.gameObject.transform.forward;

        GameObject inst = GameObject.FindGameObjectWithTag("Instructor");
        if (inst)
        {
            instruct = inst.GetComponent<InstructorSounds>();
        }
    }

	
	void OnTriggerStay(Collider col)
	{
        if(col.gameObject.tag == "Player")
		{
            if (Car.velocity.magnitude < 0.2)
            {
                missedLight = false;
                // Lights reads this static flag in Update to score the round, then clears it.
                HasStopped = true;
                // Only position and facing are reset; the rigidbody's velocity is left unchanged,
                // and it is already below 0.2 here.
                Car.gameObject.transform.position = StartingPosition;
                Car.gameObject.transform.forward = StartingForwardPosition;
                endLightGreen.active = true;
                endLightRed.active = false;

                LaneSwitchingScoreSheet swtch = LaneSwitchingScoreSheet.Instance();
                if (swtch)
                {
                    swtch.NewTry();
                }
                if (instruct)
                {
                    instruct.PlayScript();
                }
            }            
		}
	}



    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            endLightGreen.active = false;
            endLightRed.active = true;
            missedLight = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player" && instruct && missedLight)
        {
            instruct.PlayMissedLight();
        }
    }
}
