using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pops up the awards handed to it one after another, each for ShowTime seconds of real time, and
/// marks each shown with its "HBD" key.
/// </summary>
public class ShowAchivement : MonoBehaviour
{
	static ShowAchivement mInstance;
	public GameObject PopUp;
	public UILabel NameLabel;
	public UILabel DescriptionLabel;
	public UILabel PointsLabel;
	public float ShowTime = 3.0f;
	Queue<Achieve> Waiting = new Queue<Achieve>();
	bool Showing;
	float HideTime;

	public static ShowAchivement Instance()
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
		// Achievements.Start may already have shown an award.
		if(!Showing)
		{
			PopUp.SetActiveRecursively(false);
		}
	}

	public void ChangeAchivementText(Achieve award)
	{
		Waiting.Enqueue(award);
		if(!Showing)
		{
			ShowNext();
		}
	}

	void ShowNext()
	{
		Achieve award = Waiting.Dequeue();
		NameLabel.text = award.achievementName;
		DescriptionLabel.text = award.desciption;
		PointsLabel.text = "+" + award.pointWorth;
		PopUp.SetActiveRecursively(true);
		PlayerPrefs.SetInt(award.achievementName + "HBD", 1);
		Showing = true;
		HideTime = Time.realtimeSinceStartup + ShowTime;
	}

	void Update()
	{
		if(Showing && Time.realtimeSinceStartup >= HideTime)
		{
			if(Waiting.Count > 0)
			{
				ShowNext();
			}
			else
			{
				Showing = false;
				PopUp.SetActiveRecursively(false);
			}
		}
	}
}
