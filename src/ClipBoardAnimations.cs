/*
 * Once the base Update calls DoWork, plays the current clip once, then switches to the idle clip
 * and sets isDone so DoWork stops.
 */
using UnityEngine;

public class ClipBoardAnimations : StopInstructorAnimation
{
	private bool startedAnim = false;

	protected override void DoWork()
	{
		
	    if (this.animation.clip != this.idle && !this.startedAnim)
        {
            this.animation.Play();
            this.startedAnim = true;
        }

        if (!this.animation.isPlaying && this.startedAnim)
        {
            this.animation.clip = this.idle;
            this.animation.Play();
            this.isDone = true;
        }
 
	}	
}
