/*
 * Records with Lights the lane the player entered. If that is the round's first recorded lane and
 * it isn't the lit one, plays the instructor's wrong-lane sound.
 */
using UnityEngine;

public class LaneTrigger : MonoBehaviour
{
    public Lights.HitType type;
    InstructorSounds instruct;


    void Start()
    {
        GameObject inst = GameObject.FindGameObjectWithTag("Instructor");
        if (inst)
        {
            instruct = inst.GetComponent<InstructorSounds>();
        }
    }
	
	void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            bool val = Lights.Instance().SetCurrentHitType(type);
            if ((!Lights.Instance().isCorrect() && val) && instruct)
            {
                instruct.PlayWrongLane();
            }
            
        }
    }
}
