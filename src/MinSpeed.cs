/*
 * Tracks time spent below a minimum speed and triggers instructor prompts to speed up or slow down
 * each frame.
 */
using UnityEngine;

public class MinSpeed : MonoBehaviour
{
    public float MinimumSpeed = 10;
    bool breakingPoint = false;
    bool supposedToStop = false;
    float secondsBelowTimer = 0;
	public float Speedlimit = 60;
    InstructorSounds instruct;

    public void SetStopping(bool setting)
    {
        supposedToStop = setting;
    }

    public void SetBreakingPoint( bool setting )
    {
        breakingPoint = setting;
    }
    public float GetSeconds()
    {
        return secondsBelowTimer;
    }

    void Start()
    {
        GameObject inst = GameObject.FindGameObjectWithTag("Instructor");
        if (inst)
        {
            instruct = inst.GetComponent<InstructorSounds>();
        }
    }

    void Update()
    {
        // Uses the same speed estimate as CarSpeedCalculater: planar velocity in units per second
        // times 2.237 for miles per hour.
        float speedMPH = new Vector2(Vector3.Dot(rigidbody.velocity, transform.forward), Vector3.Dot(rigidbody.velocity, transform.right)).magnitude * 2.237f;
        if (speedMPH < MinimumSpeed)
        {
            // Slow time counts only after the car has first reached the minimum speed
            // (breakingPoint) and only while it isn't meant to stop; the speed-up prompt plays on
            // every such frame.
            if (breakingPoint && !supposedToStop)
            {
                secondsBelowTimer += Time.deltaTime;
				if(instruct)
				{
					instruct.PlaySpeedUp();
				}
            }	
        }
        else
        {
			// SetSpeedLimit triggers can change Speedlimit during the level.
			if( speedMPH > Speedlimit && instruct )
			{
				instruct.PlaySlowDown();
			}
            if (!breakingPoint && !supposedToStop)
            {
                breakingPoint = true;
            }
        }
    }
}
