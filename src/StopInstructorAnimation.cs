using UnityEngine;


/// <summary>
/// Waits until the main camera's audio stops, then moves to the idle clip once.
/// </summary>
public class StopInstructorAnimation : MonoBehaviour 
{
	protected AudioSource cameraAudio;
	protected bool isDone = false;
	
	//the clip for the end
	public AnimationClip idle;
	// Use this for initialization
	protected void Start () 
	{
		GameObject mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		if (mainCam)
		{
			cameraAudio = mainCam.GetComponent<AudioSource>() ;
		}
		
	}
	
	// Update is called once per frame
	protected void Update () 
	{
		// With no camera AudioSource, cameraAudio stays null and DoWork never runs.
		if (cameraAudio && !cameraAudio.isPlaying && !isDone)
		{	
			DoWork();
		}
	}
	
	protected virtual void DoWork()
	{
		this.animation.CrossFade(idle.name, 1.5f);		
		isDone = true;
	}
	
	
}
