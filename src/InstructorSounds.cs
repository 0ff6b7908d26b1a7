using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InstructorSounds : MonoBehaviour {
	private static InstructorSounds minstance;
	public bool isDunkDriving;
	public float coolDown = 5;
	private float timer;
	private float isBreathingTimer;
	private bool isOn = true;
	public float pauseBetweenSounds = 1;
	public List<AudioClip> script;
	//these lists are populated (in the Instructor prefab) manually in Unity.
	//they represent all the voiceline/sound options for the corresponding event
	public List<AudioClip> failCourse;
	//skids
	public List<AudioClip> skidRainInstructorAudio;
	public List<AudioClip> skidGravelInstructorAudio;
	public List<AudioClip> skidSnowInstructorAudio;
	public List<AudioClip> skidIceInstructorAudio;
	//cone hits
	public List<AudioClip> coneHitInstructorAudio;
	//speeding, wrong way, slowing down
	public List<AudioClip> wrongWayInstructorAudio;
	public List<AudioClip> speedUpInstructorAudio;
	public List<AudioClip> slowDownInstructorAudio;

	public List<AudioClip> missingLightAudio;
	public List<AudioClip> lowDamageAudio;
	public List<AudioClip> highDamageAudio;
	public List<AudioClip> failAudio;
	public List<AudioClip> wrongLane;
	public List<AudioClip> radio;
	public List<AudioClip> phone;
	public List<AudioClip> missedArrows;
	public List<AudioClip> outOfBoundsSounds;
	public List<AudioClip> AccidentAvoidanceMidway;
	public List<AudioClip> AccidentAvoidanceStart;
	public List<AudioClip> CardBoardHit;
	public List<AudioClip> AccidentAvoidanceBeforeRoadSplit;
	public List<AudioClip> AccidentAvoidanceBeforePopUp2;
	public List<AudioClip> AccidentAvoidanceBefore2ndLap;

	//lists of audio for cone hit dunk driving mode
	public List<DrunkPoolSounds> drunkCones;

	//these lists represent the sounds that were not just heard. So after 5 speed up sounds are heard
	//then all of the available speedup voicelines would populate this list and one is randomly chosen from this list
	private List<AudioClip> availibleSkidRain;
	private List<AudioClip> availibleSkidGravel;
	private List<AudioClip> availibleSkidSnow;
	private List<AudioClip> availibleSkidIce;
	private List<AudioClip> availibleCone;
	private List<AudioClip> availibleWrong;
	private List<AudioClip> availibleSlow;
	private List<AudioClip> availibleSpeed;
	private List<AudioClip> availibleLowDmg;
	private List<AudioClip> availibleHighDmg;
	private List<AudioClip> availibleFailCourse;
	private List<AudioClip> availibleLane;
	private List<AudioClip> availibleRadio;
	private List<AudioClip> availiblePhone;
	private List<AudioClip> availibleArrows;
	private List<AudioClip> availableAccidentAvoidanceMidway;
	private List<AudioClip> availableAccidentAvoidanceStart;
	private List<AudioClip> availableCardBoardHit;
	private List<AudioClip> availableAccidentAvoidanceBeforeRoadSplit;
	private List<AudioClip> availableAccidentAvoidanceBeforePopUp2;
	private List<AudioClip> availableAccidentAvoidanceBefore2ndLap;
	
	private Queue<AudioClip> audioQueue;

	
	private bool isSkidding;
	
	public GameObject totaledMenu;
	public GameObject outOfBoundsMenu;
	
	public static InstructorSounds Instance(){
		return minstance;
	}
	
	/// <summary>
	/// The first instance becomes the one returned by Instance(). Any later copy stays live but is
	/// never handed out.
	/// </summary>
	void Awake(){
		if(!minstance){
			minstance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		audioQueue = new Queue<AudioClip> ();
		//populate the available lists with all the audioclips that were input in inspector
		availibleCone = new List<AudioClip>();
		availibleCone.AddRange(coneHitInstructorAudio);
		availibleSkidRain = new List<AudioClip>();
		availibleSkidRain.AddRange(skidRainInstructorAudio);
		availibleSkidGravel = new List<AudioClip>();
		availibleSkidGravel.AddRange(skidGravelInstructorAudio);
		availibleSkidSnow = new List<AudioClip>();
		availibleSkidSnow.AddRange(skidSnowInstructorAudio);
		availibleSkidIce = new List<AudioClip>();
		availibleSkidIce.AddRange(skidIceInstructorAudio);
		availibleHighDmg = new List<AudioClip>();
		availibleLowDmg = new List<AudioClip>();
		availibleHighDmg.AddRange(highDamageAudio);
		availibleLowDmg.AddRange(lowDamageAudio);
		availibleWrong = new List<AudioClip>();
		availibleWrong.AddRange(wrongWayInstructorAudio);
		availibleSpeed = new List<AudioClip>();
		availibleSlow = new List<AudioClip>();
		availibleSlow.AddRange(slowDownInstructorAudio);
		availibleSpeed.AddRange(speedUpInstructorAudio);
		availibleFailCourse = new List<AudioClip>();
		availibleFailCourse.AddRange(failCourse);
		
		availibleLane = new List<AudioClip>();
		availibleLane.AddRange(wrongLane);
		availiblePhone = new List<AudioClip>();
		availiblePhone.AddRange(phone);
		availibleRadio = new List<AudioClip>();
		availibleRadio.AddRange(radio);
		availibleArrows = new List<AudioClip>();
		availibleArrows.AddRange(missedArrows);
		
		availableAccidentAvoidanceMidway = new List<AudioClip>();
		availableAccidentAvoidanceMidway.AddRange(AccidentAvoidanceMidway);
		availableAccidentAvoidanceStart = new List<AudioClip>();
		availableAccidentAvoidanceStart.AddRange(AccidentAvoidanceStart);
		availableCardBoardHit = new List<AudioClip>();
		availableCardBoardHit.AddRange(CardBoardHit);
		
		availableAccidentAvoidanceBeforeRoadSplit = new List<AudioClip>();
		availableAccidentAvoidanceBeforeRoadSplit.AddRange(AccidentAvoidanceBeforeRoadSplit);
		availableAccidentAvoidanceBeforePopUp2 = new List<AudioClip>();
		availableAccidentAvoidanceBeforePopUp2.AddRange(AccidentAvoidanceBeforePopUp2);
		availableAccidentAvoidanceBefore2ndLap = new List<AudioClip>();
		availableAccidentAvoidanceBefore2ndLap.AddRange(AccidentAvoidanceBefore2ndLap);
		
		//initially populate the avalibles sounds of the dunk mode
		foreach(DrunkPoolSounds dps in drunkCones){
			dps.SetAvailible(dps.drunkConeSounds);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isOn){
			if(audioQueue.Count > 0){
				if(!audio.isPlaying){
					
					// An idle source ends any skid line, so a new skid can be voiced again.
					isSkidding = false;
					if(isBreathingTimer <= 0){
						audio.clip = audioQueue.Dequeue();
						audio.Play();
						isBreathingTimer = pauseBetweenSounds;
					}
					else{
						isBreathingTimer -= Time.deltaTime;
					}

				}
			}
			else if(!audio.isPlaying)
			{
				audio.clip = null;
				isSkidding = false;
			}
			if(timer > 0){
				timer -= Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Script lines are consumed in order: each call queues the first one and removes it from the
	/// list.
	/// </summary>
	public void PlayScript(){
		if(script.Count > 0){
			audioQueue.Enqueue(script[0]);
			script.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Picks a random clip that has not played since the pool was last refilled, and queues it
	/// behind whatever is already waiting. Calls are dropped while the cooldown timer runs, while
	/// the instructor is off, or when the event has no clips.
	/// </summary>
	private void PlayQueueSounds(List<AudioClip> lists, ref List<AudioClip> availibleSounds){
		//only if the list of the events audio is populated will this work
		//used for lower priority sounds, like cone hit, wrong way
		if(lists.Count > 0 && timer <= 0 && isOn){
			//get a random audioclip from the availible sounds for this event
			int rand = Random.Range(0,availibleSounds.Count);
			AudioClip ac = availibleSounds[rand];
			//queue the clip
			audioQueue.Enqueue(ac);
			//remove this clip from the availible list
			availibleSounds.Remove(ac);
			//if the availible list is now of length 0, reset,
			//go back to the list of listendable sounds for that event (lists), and repopulate
			//without the clip just queued, unless it is the only one
			if(availibleSounds.Count == 0){
				Reset(ref availibleSounds, lists);
				if(lists.Count > 1)
					availibleSounds.Remove(ac);
			}
			//set the cooldown time
			timer = coolDown;
		}
	}
	
	/// <summary>
	/// A skid does not cut off a high-damage line, and it fires only once until the source goes
	/// idle. Only these accepted skids are added to RaceTimer.skidTimes.
	/// </summary>
	private void PlaySkidSounds(List<AudioClip> lists, ref List<AudioClip> availibleSounds){
		if(!highDamageAudio.Contains(audio.clip) && !isSkidding){
			PlayImmediateSounds(lists, ref availibleSounds);
			isSkidding = true;
			RaceTimer.skidTimes++;		
		}
	}
	
	/// <summary>
	/// Cuts off the current clip at once and ignores the cooldown, but still restarts it, which
	/// holds back queued-type events that follow.
	/// </summary>
	private void PlayImmediateSounds(List<AudioClip> lists, ref List<AudioClip> availibleSounds){
		//higher priority sounds play over the rest and repeat
		if(lists.Count > 0 && isOn){
			int rand = Random.Range(0,availibleSounds.Count);
			AudioClip ac = availibleSounds[rand];
			audio.clip = ac;
			audio.Play();
			availibleSounds.Remove(ac);
			if(availibleSounds.Count == 0){
				Reset(ref availibleSounds, lists);
				if(lists.Count > 1)
					availibleSounds.Remove(ac);
			}
			timer = coolDown;
		}
	}
	
	/// <summary>
	/// Ends the session: pending lines are dropped, the chosen clip plays, and isOn becomes false.
	/// After that every Play call and the queue in Update stop doing anything.
	/// </summary>
	private void PlayEndGameSound(List<AudioClip> lists, GameObject menu){
		if(lists.Count > 0 && isOn){
			int rand = Random.Range(0,lists.Count);
			audioQueue.Clear();
			audio.clip = lists[rand];
			audio.Play();
			isOn = false;
			Failed(menu);
		}
	}
	
	public void SkipScript(){
		if(script.Count > 0){
			script.RemoveAt(0);
		}
	}
	
	public void PlayConeHit(){
		PlayQueueSounds(coneHitInstructorAudio,ref availibleCone);
		
	}
	
	public void PlayWrongWay(){
		PlayImmediateSounds(wrongWayInstructorAudio, ref availibleWrong);
	}
	
	public void PlaySkidRain(){
		PlaySkidSounds(skidRainInstructorAudio, ref availibleSkidRain);
	}
	
	public void PlaySkidGravel(){
		PlaySkidSounds(skidGravelInstructorAudio, ref availibleSkidGravel);
	}
	
	public void PlaySkidSnow(){
		PlaySkidSounds(skidSnowInstructorAudio, ref availibleSkidSnow);
	}
	
	public void PlaySkidIce(){
		PlaySkidSounds(skidIceInstructorAudio, ref availibleSkidIce);
	}
	
	public void PlaySlowDown(){
		PlayQueueSounds(slowDownInstructorAudio, ref availibleSlow);
		
	}
	
	public void PlaySpeedUp(){
		PlayQueueSounds(speedUpInstructorAudio, ref availibleSpeed);
	}
	
	/// <summary>
	/// Interrupts the current clip with a plain random pick. There is no no-repeat pool for this
	/// event.
	/// </summary>
	public void PlayMissedLight(){

		if(missingLightAudio.Count > 0 && isOn){
			int rand = Random.Range(0,missingLightAudio.Count);
			audio.clip = missingLightAudio[rand];
			audio.Play();
			timer = coolDown;
		}
	}
	
	public void PlayLowDamage(){
		PlayQueueSounds(lowDamageAudio, ref availibleLowDmg);	
	}
	
	public void PlayHighDamage(){
		PlayImmediateSounds(highDamageAudio, ref availibleHighDmg);
	}
	
	/// <summary>
	/// The totaling achievement is recorded even when failAudio is empty and no sound or menu is
	/// shown.
	/// </summary>
	public void PlayFail(){
		PlayEndGameSound(failAudio, totaledMenu);
		Achievements.Instance().Totaling();
	}

	private void Reset(ref List<AudioClip> resetFrom, List<AudioClip> resetTo){
		resetFrom.AddRange(resetTo);
	}
	
	/// <summary>
	/// Only acts when an object tagged PauseMenu exists. It then hides and disables the pause menu
	/// and silences every AudioSource under the Player so the end menu stands alone.
	/// </summary>
	public void Failed(GameObject menu){
		GameObject p = GameObject.FindGameObjectWithTag("PauseMenu");
		Debug.Log(p);
		if(p){
			PauseMenu pause =  p.GetComponent<PauseMenu>();
			pause.pauseMenuPanel.SetActiveRecursively(false);
			pause.enabled = false;
			CarSounds car = GameObject.FindGameObjectWithTag("Player").GetComponent<CarSounds>();
			car.enabled = false;
			AudioSource[] sources = car.gameObject.GetComponentsInChildren<AudioSource>();
			foreach(AudioSource a in sources){
				a.enabled = false;
			}
			menu.SetActiveRecursively(true);
			
		}
	}
	public void PlayFailCourse(){
		PlayImmediateSounds(failCourse, ref availibleFailCourse);
	}
	
	public void PlayWrongLane(){
		PlayQueueSounds(wrongLane, ref availibleLane);
	}
	
	public void PlayRadio(){
		PlayQueueSounds(radio,ref availibleRadio);
	}
	
	public void PlayPhone(){
		PlayQueueSounds(phone, ref availiblePhone);
	}
	public void PlayArrowsMissed(){
		PlayQueueSounds(missedArrows, ref availibleArrows);
	}
	
	/// <summary>
	/// The pool used is the last entry in drunkCones whose coneHitNumber is at most conesHit. The
	/// order of drunkCones therefore matters.
	/// </summary>
	public void PlayDrunkConeHit(int conesHit){
		if(drunkCones.Count > 0 && timer <= 0 && isOn){
			//find the lowest index and populate this variable with it
			DrunkPoolSounds listToPlay = new DrunkPoolSounds();
			//go through the list of sounds and find which list of audioclips to pull from.  This is maintained by cone hit number.
			//every time a cone is hit, the instruction "number of world cones hit to trigger this list" increases
			foreach(DrunkPoolSounds dps in drunkCones){
				if(dps.coneHitNumber <= conesHit)
				{
					listToPlay = dps;
				}
			}
		
			//get a random index number of the list of linons
			int rand = Random.Range(0,listToPlay.drunkConeSounds.Count);
			AudioClip ac = listToPlay.drunkConeSounds[rand];
			//Play the selected clip
			audioQueue.Enqueue(ac);
			//go through all the lists of sounds
			foreach(DrunkPoolSounds dps in drunkCones){
				//if the target list (the list that was just played from) is the currently selected list
				if(dps.coneHitNumber == listToPlay.coneHitNumber){
						//remove the clip that was played from that list of availible sounds
						dps.drunkConeSounds.Remove(ac);
						//if there are no availible sounds for that list then repopulate
						if(dps.drunkConeSounds.Count == 0){
							dps.drunkConeSounds.AddRange(dps.GetAvailible());
							if(dps.coneHitNumber != 1 && dps.drunkConeSounds.Count > 1)
								dps.drunkConeSounds.Remove(ac);
						}
					
				}
			}
			//start the timer
			timer = coolDown;
		}
	}
	
	public void PlayOutOfBounds(){
		PlayEndGameSound(outOfBoundsSounds,outOfBoundsMenu);
	}
	
	public void PlayOffCourse(){
	}
	
	public void PlayAccidentAvoidanceMidway(){
        PlayQueueSounds(AccidentAvoidanceMidway, ref availableAccidentAvoidanceMidway);
    }
	public void PlayAccidentAvoidanceStart(){
        PlayQueueSounds(AccidentAvoidanceStart, ref availableAccidentAvoidanceStart);
    }
	public void PlayCardBoardHit(){
        PlayQueueSounds(CardBoardHit, ref availableCardBoardHit);
    }
	
	public void PlayAccidentAvoidanceBeforeRoadSplit(){
        PlayQueueSounds(AccidentAvoidanceBeforeRoadSplit, ref availableAccidentAvoidanceBeforeRoadSplit);
    }
	public void PlayAccidentAvoidanceBeforePopUp2(){
        PlayQueueSounds(AccidentAvoidanceBeforePopUp2, ref availableAccidentAvoidanceBeforePopUp2);
    }
	public void PlayAccidentAvoidanceBefore2ndLap(){
        PlayQueueSounds(AccidentAvoidanceBefore2ndLap, ref availableAccidentAvoidanceBefore2ndLap);
    }
}
