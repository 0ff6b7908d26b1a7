/*
 * Runs the base button work, then starts FadeStage's half fade out.
 */
using UnityEngine;

public class OnClickDoHalfFadeOut : NGUIButton 
{
	public override void DoWork ()
	{
		base.DoWork ();
		FadeStage.Instance().FadeHalfOut();
	}
}
