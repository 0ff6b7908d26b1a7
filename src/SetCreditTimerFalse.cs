/*
 * On DoWork, passes Value to the linked credits timer's SetCare.
 */
using UnityEngine;

public class SetCreditTimerFalse : NGUIButton 
{
	public CreditsTimer creditsTimer;
	public bool Value = false;
	
	public override void DoWork ()
	{
		creditsTimer.SetCare(Value);
	}
}
