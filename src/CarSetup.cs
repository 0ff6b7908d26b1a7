/*
 * Holds per-level tuning and pushes it onto a car through DoSetup: a speed cap, the arrow offset,
 * cone-failure rules, fail menus, audio volume and ESP level.
 */
using UnityEngine;

public class CarSetup : MonoBehaviour
{
    public float MaxSpeed = -1;
    public int ArrowOffset;
    public int NumConeHitsAllowedBeforeFail = 5;
    public bool CanFailOnHitNumberOfCones;
    public float Volume = 1;
    public GameObject FailMenu;
	public GameObject TotalledMenu;
	public float ESPLevel = -1;

    public void DoSetup(GameObject car)
    {
        // Negative values, such as the -1 defaults, leave the car's own setting in place; ESPLevel
        // works the same way.
        if (MaxSpeed >= 0)
        {
            car.GetComponent<CarControl>().maxSpeed = MaxSpeed;
        }
        ArrowCounter arc = car.GetComponent<ArrowCounter>();
        if (arc)
        {
            arc.ArrowOffset = ArrowOffset;
        }

        CollisionCounter cc = car.GetComponent<CollisionCounter>();
        if (cc)
        {
            cc.CanFail = CanFailOnHitNumberOfCones;
            cc.NumHitsAllowed = NumConeHitsAllowedBeforeFail;
            cc.FailMenu = FailMenu;
        }
		
		// The car hierarchy must contain an OnCollisionBringUpFailMenu component, because the
		// result is used here without a check.
		car.GetComponentInChildren<OnCollisionBringUpFailMenu>().TotalledMenu = TotalledMenu;
		

        // Every AudioSource on the car and its children gets the same volume.
        AudioSource[] audios = car.GetComponentsInChildren<AudioSource>();
        foreach (AudioSource audio in audios)
        {
            audio.volume = Volume;
        }
		
		if( ESPLevel >= 0)
			car.GetComponent<CarSettings>().espLevel = ESPLevel;
    }
}
