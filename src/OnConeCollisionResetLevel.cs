/*
 * Reloads the level once the car has hit enough distinct cones, counting each hit on the
 * lane-switch score sheet.
 */
using UnityEngine;

public class OnConeCollisionResetLevel : MonoBehaviour
{

    int Count;

    public int ConesHitBeforeLevelResets = 1;

	void Start () 
    {
	    
	}

    void OnCollisionEnter(Collision collision)
    {
        // The cone's HasBeenHit flag stops repeated contact with one cone from counting twice.
        if (collision.gameObject.tag == "Cone" && !collision.gameObject.GetComponent<ConeHasBeenHit>().HasBeenHit)
        {
            collision.gameObject.GetComponent<ConeHasBeenHit>().HasBeenHit = true;
            LaneSwitchingScoreSheet swtch = LaneSwitchingScoreSheet.Instance();
            if (swtch)
            {
                swtch.HitCone();
            }
            ++Count;
            if (Count >= ConesHitBeforeLevelResets)
            {
                // The correct-round count is stored in a static field so that Lights restores it
                // in Awake after the reload.
                Lights.LastCorrectVal = Lights.GetCorrect();
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }
}
