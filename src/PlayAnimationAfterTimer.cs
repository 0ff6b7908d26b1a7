/*
 * Adds frame time until TimeBeforeAnmation seconds pass, then plays the animation once and removes
 * this component.
 */
using UnityEngine;

public class PlayAnimationAfterTimer : MonoBehaviour 
{
	public float TimeBeforeAnmation = 5;
	
	private float Timer;
	
	// Update is called once per frame
	void Update () 
	{
		if(TimeBeforeAnmation <= Timer)
		{
			Timer = 0;
			animation.Play();
			Destroy(this);
		}
		else
		{
			Timer += Time.deltaTime;
		}
	}
}
