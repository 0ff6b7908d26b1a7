/*
 * Shows one warning at a time on a pop-up, through a static instance, and hides it once ShowTime
 * seconds of real time have passed. Each warning method sets the label's text and restarts the
 * hide time, so a new warning replaces the current one and gets the full time again. Because the
 * time is real time, a warning still hides while Time.timeScale is 0.
 */
using UnityEngine;

/// <summary>
/// Shows a warning on its pop-up for ShowTime seconds of real time; a new warning replaces the one
/// shown.
/// </summary>
public class PopUpWrongMessage : MonoBehaviour
{
	/// <summary>
	/// Only the first instance to wake keeps this; later ones leave it unchanged.
	/// </summary>
	static PopUpWrongMessage mInstance;
	public GameObject PopUp;
	public UILabel Message;
	public float ShowTime = 3.0f;
	public string TooFastText = "You are driving too fast.";
	public string TooSlowText = "You are driving too slow.";
	public string NotMovingText = "You are not moving.";
	public string MissedLaneSwitchText = "You missed the lane switch.";
	public string RanStopSignText = "You ran the stop sign.";
	bool Showing;
	float HideTime;

	public static PopUpWrongMessage Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		if(!mInstance)
		{
			mInstance = this;
		}
	}

	void Start()
	{
		// A warning sent before Start keeps its pop-up visible instead of being hidden here.
		if(!Showing)
		{
			PopUp.SetActiveRecursively(false);
		}
	}

	public void TooFast()
	{
		Show(TooFastText);
	}

	public void TooSlow()
	{
		Show(TooSlowText);
	}

	public void NotMoving()
	{
		Show(NotMovingText);
	}

	public void MissedLaneSwitch()
	{
		Show(MissedLaneSwitchText);
	}

	public void RanStopSign()
	{
		Show(RanStopSignText);
	}

	void Show(string text)
	{
		Message.text = text;
		PopUp.SetActiveRecursively(true);
		Showing = true;
		HideTime = Time.realtimeSinceStartup + ShowTime;
	}

	void Update()
	{
		if(Showing && Time.realtimeSinceStartup >= HideTime)
		{
			Showing = false;
			PopUp.SetActiveRecursively(false);
		}
	}
}
