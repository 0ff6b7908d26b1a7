using UnityEngine;

public class OnTriggerPlayAnimation : MonoBehaviour 
{
	/// <summary>
	/// A negative speed plays the default clip backwards, so -1 reverses it at normal rate.
	/// </summary>
	public float 		Speed = -1;
	public GameObject 	ObjectWithAnimation;
	public AudioClip    HitSound;

	void OnTriggerEnter (Collider col) 
	{

		if (col.gameObject.tag == "Player")
		{
			RaceTimer.PopUpHit();
			// A played-out Once clip is back at its start, so the first backward play starts at its end.
			AnimationState state = ObjectWithAnimation.animation[ObjectWithAnimation.animation.clip.name];
			if(Speed < 0 && !ObjectWithAnimation.animation.isPlaying && state.speed > 0)
				state.time = state.length;
			ObjectWithAnimation.animation[ObjectWithAnimation.animation.clip.name].speed = Speed;
			ObjectWithAnimation.animation.Play();
			
			if(HitSound != null && audio != null)
			{
			   audio.PlayOneShot(HitSound);
			}	
			InstructorSounds.Instance().PlayCardBoardHit();
		}
	}
}
