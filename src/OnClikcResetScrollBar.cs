/*
 * On DoWork, moves the linked scroll bar back to zero.
 */
using UnityEngine;

public class OnClikcResetScrollBar : NGUIButton 
{

	public UIScrollBar		scrollBar;
	
	public override void DoWork ()
	{
		scrollBar.scrollValue = 0;
	}
}
