/*
 * Detects driving the wrong way using numbered triggers along the route, and reloads the level if
 * it keeps happening. Each trigger reports its ID through HitTrigger. An ID lower than the
 * previous one starts a countdown and shows a warning, while a higher or equal ID clears it.
 * Update counts down while going backwards and reloads the current scene at zero.
 */
using UnityEngine;

public class GoingBackWardsManager : MonoBehaviour
{
    int CurrTrigger;
    float Timer;
    bool GoingBackwards;
    public UILabel Counter;
    public GameObject Text;
    public float TimeBeforeLevelReset = 5;

    public void HitTrigger( int TriggerID )
    {
        // -1 is the trigger's default ID, meaning no index was assigned.
        if (TriggerID == -1)
        {
            Debug.Log("Trigger doesn't have an index");
        }
        else if (TriggerID == 0)
        {
            // Trigger 0 leaves an active backwards state untouched and returns before CurrTrigger
            // is updated.
            if (GoingBackwards)
            {
                return;
            }
            else
            {
                GoingBackwards = false;
                Text.SetActiveRecursively(false);
                Counter.text = string.Empty;
            }
        }
        else if (TriggerID < CurrTrigger )
        {
            // The countdown starts only on the first backward step, so later backward triggers
            // don't restart it.
            if (!GoingBackwards)
            {
                Timer = TimeBeforeLevelReset;
            }
            GoingBackwards = true;
            Text.SetActiveRecursively(true);
        }
        else
        {
            GoingBackwards = false;
            Text.SetActiveRecursively(false);
            Counter.text = string.Empty;
        }

        CurrTrigger = TriggerID;
    }

    void Update()
    {
        if (GoingBackwards )
        {
            
            if (Timer <= 0)
            {
                Application.LoadLevel(Application.loadedLevel);
            }
            else
            {
                Timer -= Time.deltaTime;
            }
            // The label shows whole seconds left, truncated; for example, 3.7 shows as 3.
            Counter.text = ((int)Timer).ToString();
        }
    }

}
