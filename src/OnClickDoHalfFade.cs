/*
 * Runs the base button work, then starts FadeStage's half fade in.
 */
using UnityEngine;

public class OnClickDoHalfFade : NGUIButton 
{
	public override void DoWork ()
	{
		base.DoWork ();		
		FadeStage.Instance().FadeHalfIn();
	}
}
