/*
 * Classifies the car's speed each frame as speeding, too slow, stopped or fine. Once an
 * infringement has lasted longer than TimeBeforeReportingSpeedInfringement seconds, it shows the
 * matching pop-up message and restarts the wait.
 */
using UnityEngine;

public class CarSpeedCalculater : MonoBehaviour
{
    enum CurrentInfringement
    {
        None,
        Speeding,
        TooSlow,
        Stopped
    }

    float Timer;
    CurrentInfringement CI;
    public float MinSpeed = 7.0f;
    public float MaxSpeed = 55.0f;
    public float TimeBeforeReportingSpeedInfringement = 5.0f;
    
    PopUpWrongMessage item;

    void Start()
    {
        item = PopUpWrongMessage.Instance();
    }


    void Update()
    {
        // Speed uses the velocity projected onto the car's forward and right axes, which ignores
        // vertical motion. It is then multiplied by 2.237, treating units as metres, to get miles
        // per hour; for example, 10 units/s forward reads as 22.37 mph.
        float speedMPH = new Vector2(Vector3.Dot(rigidbody.velocity, transform.forward), Vector3.Dot(rigidbody.velocity, transform.right)).magnitude * 2.237f;
        
        if( speedMPH > MaxSpeed )
        {
            CI = CurrentInfringement.Speeding;
        }
        else if( speedMPH < 0.2  )
        {
            CI = CurrentInfringement.Stopped;
        }
        else if( speedMPH < MinSpeed )
        {
            CI = CurrentInfringement.TooSlow;
        }
        else
        {
            CI = CurrentInfringement.None;
        }

        // The timer keeps running when the car moves between infringement kinds, so the message
        // shown is the one in effect when the wait runs out.
        if( CI != CurrentInfringement.None )
        {
            if( Timer > TimeBeforeReportingSpeedInfringement )
            {
                switch( CI )
                {
                    case CurrentInfringement.Speeding:
                        if (item)
                        {
                            item.TooFast();   
                        }  
                        break;
                    case CurrentInfringement.TooSlow:
                        if (item)
                        {
                            item.TooSlow();
                        }
                        break;
                    case CurrentInfringement.Stopped:
                        if (item)
                        {
                            item.NotMoving();
                        }
                        break;
                    default:
                        break;
                }

                // Resetting after each report means a lasting infringement repeats its message
                // roughly every 5 seconds by default.
                Timer = 0;
            }
            else
            {
                Timer += Time.deltaTime;
            }
        }
        else
        {
            // Any frame at a legal speed clears the time built up so far.
            Timer = 0;
        }
    }
}
