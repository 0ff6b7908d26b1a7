/*
 * Shows the left or the right sign at random, enabling the matching trigger and extra objects and
 * disabling those of the other side. When the player enters this switch's own trigger, a miss is
 * reported to the score sheet and the pop-up message unless a side trigger was hit since the last
 * choice. A new side is then chosen.
 */
using UnityEngine;

public class SignSwitch : MonoBehaviour 
{

	public GameObject signLeft;
	public GameObject signRight;
	public GameObject [] AdditionalObjectsForLeft;
	public GameObject [] AdditionalObjectsForRight;
	
	public SignTriggerHasBeenHit triggerLeft;
	public SignTriggerHasBeenHit triggerRight;
	
	// Use this for initialization
	void Start () 
	{
		ChooseNext();
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			if(!signLeft.active || !triggerLeft.HasBeenHit)
			{
				if(!signRight || !triggerRight.HasBeenHit)
				{
					ScoreSheet s = ScoreSheet.Instance();
					if(s)
					{
						s.SignSwitchMiss();
					}

					PopUpWrongMessage m = PopUpWrongMessage.Instance();
					if(m)
					{
						m.MissedLaneSwitch();
					}
				}
			}
			ChooseNext();
		}
	}
	
	private void SetSignLeft()
	{
		signLeft.active = true;
		signRight.active = false;
		triggerLeft.gameObject.active = true;
		triggerRight.gameObject.active = false;
		
		foreach( GameObject s in AdditionalObjectsForLeft )
		{
			s.active = true;
		}
		
		foreach( GameObject s in AdditionalObjectsForRight )
		{
			s.active = false;
		}
	}
	
	private void SetSignRight()
	{
		signLeft.active = false;
		signRight.active = true;
		triggerLeft.gameObject.active = false;
		triggerRight.gameObject.active = true;
		
		foreach( GameObject s in AdditionalObjectsForLeft )
		{
			s.active = false;
		}
		
		foreach( GameObject s in AdditionalObjectsForRight )
		{
			s.active = true;
		}
	}
	
	private void ChooseNext()
	{
		// The hit flags are cleared before each choice, so a hit counts only for the sign shown
		// since then. The integer Range excludes 2, giving an even split between left and right.
		triggerLeft.HasBeenHit = false;
		triggerRight.HasBeenHit = false;
		int random = Random.Range(0,2);
		
		switch(random)
		{
		case 0:
			SetSignLeft();
			break;
		case 1:
			SetSignRight();
			break;
		default:
			SetSignLeft();
			break;
		}
	}
}
