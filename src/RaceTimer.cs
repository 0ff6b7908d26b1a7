/*
 * Times a race from the first checkpoint, records each lap, grades car damage at the last lap and
 * reports achievements. Stop fails, skids, pop-ups and lane misses are saved to PlayerPrefs when a
 * race-scene instance is destroyed. An instance flagged as the score sheet scene loads them back,
 * and its DoDisplay writes them to labels with check or X marks.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceTimer : ScoreSheetBase
{
	public enum RaceTimeStats
	{
		CarDamage = 1,
		TotalTime = 2,
		StopFails = 3,
		Skids = 4,
		PopUps = 5,
		LaneMisses = 6
	}
	/// <summary>
	/// SaveTime ends the race when this equals laps, so with laps = 2 the second save stops the
	/// timer.
	/// </summary>
	int currentLap = 0;
	public int laps = 1;
	/// <summary>
	/// Damage grade thresholds, tested in ascending order in SaveTime, where the last one met wins.
	/// </summary>
	public float LowLevelDamage = 0.01f;
	public float MediumLevelDamage = 15f;
	public float HighLevelDamage = 25f;
	public float PerfectLevelDamage = 0.0f;
	string Damage = string.Empty;
	float Timer = 0.0f;
	int mins = 0;
	int seconds = 0;
	int milSeconds = 0;
	
	bool isRacing;
	string currentTime;
	
	public float carDamageMultiplier = 1.0f;
	public float missedLightMultiplier = 1.0f;
	
	List<string> times;
	int stopFails = 0;
	public static int skidTimes = 0;
	public static int PopUpsHit;
	public static int LanesMissed;
	public GUIText text1;
	public GUIText text2;
	/// <summary>
	/// In the results-only scene, Start loads the saved stats instead of clearing them, and
	/// OnDestroy clears them instead of saving.
	/// </summary>
	public bool ScoreSheetDisplayScene;
	public GameObject ScoreSheetImage;
	bool HasFinished;
	public void SetRacing(bool setting)
	{
		isRacing = setting;
	}
	public bool GetRacing()
	{
		return isRacing;
	}
	
	/// <summary>
	/// One row of the result sheet, filled by DoDisplay according to Type. Each mark method shows
	/// one mark and destroys the other.
	/// </summary>
	[System.Serializable]
	public class RaceAttribute
	{
		public UILabel outPut;
		public string Text;
		public RaceTimeStats Type;
		public GameObject CheckMark;
		public GameObject XMark;
		public void SetCheck()
		{
			CheckMark.SetActiveRecursively(true);
			Destroy(XMark);
		}
		
		public void SetX()
		{
			XMark.SetActiveRecursively(true);
			Destroy(CheckMark);
		}
	}
	
	public RaceAttribute[] raceTimeAttributes;
	// Use this for initialization
	void Start () 
	{
		// These static counters are zeroed before the saved values are either loaded or cleared.
		skidTimes  = 0;
		PopUpsHit = 0;
		LanesMissed = 0;
		times = new List<string>();
		totalTime = new List<float>();
		if(ScoreSheetDisplayScene)
		{
			LoadPlayerPrefs();
		}
		else
		{
			ClearPlayerPrefs();	
		}
		
		
		if(ScoreSheetImage)
		{
			ScoreSheetImage.SetActiveRecursively(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Timer runs only between SetRacing(true) and the last lap. The label shows the live time
		// followed by each saved lap on its own line.
		if(isRacing)
		{
			Timer += Time.deltaTime;
		
			CalcTime();
			
			string s = seconds.ToString();
			if(s.Length == 1)
			{
				s = "0" + s;
			}
			
			currentTime =  mins.ToString() + ":" + s + "." + milSeconds.ToString();
			foreach(string str in times)
			{
				currentTime += "\n" + str;
			}
			
			text2.text = currentTime;
			text1.text = currentTime;
		}
	}
			
		
	List<float> totalTime;
	
	/// <summary>
	/// Timer is never reset, so each stored lap time is the total elapsed time since the start.
	/// </summary>
	public void SaveTime(float carDmg)
	{
		CalcTime();
		HasFinished = true;
		totalTime.Add(Timer);
		// Stored lap times are padded too, so 65.4 s is kept as 1:05.4.
		times.Add (mins.ToString() + ":" + seconds.ToString("00") + "." + milSeconds.ToString());
		currentLap++;
		if(currentLap == laps)
		{
			isRacing = false;
			
			// Later checks overwrite earlier ones. With the defaults, 20 damage passes None, Low
			// and Medium and ends as Medium. A negative value leaves Damage unchanged.
			if(carDmg >= PerfectLevelDamage)
			{
					Damage = "None";
			}
			if(carDmg >= LowLevelDamage)
			{
					Damage = "Low";
			}
			if(carDmg >= MediumLevelDamage)
			{
					Damage = "Medium";
			}
			if(carDmg >= HighLevelDamage)
			{
					Damage = "High";
			}
			//Calcuate Achievements
			CalcuateAchievements();
		}
		
	}
	
	public void IncStopFails()
	{
		stopFails++;
	}
	
	/// <summary>
	/// Splits Timer into minutes, seconds and tenths, so 125.37 s gives 2, 5 and 3.
	/// </summary>
	private void CalcTime()
	{
		mins = (int)Timer / 60;
		seconds = (int)Timer % 60;
		milSeconds = (int)((Timer - (int)Timer) * 10);
	}
	
	/// <summary>
	/// LoadPlayerPrefs and ClearPlayerPrefs use the same six keys, so a key rename must change all
	/// three.
	/// </summary>
	public void SavePlayerPrefs()
	{
		PlayerPrefs.SetInt("StopFails", stopFails);
		PlayerPrefs.SetString("TotalTime", currentTime);
		PlayerPrefs.SetString("CarDamage", Damage);
		PlayerPrefs.SetInt("Skids", skidTimes);
		PlayerPrefs.SetInt("PopUpsHit", PopUpsHit);
		PlayerPrefs.SetInt("LanesMissed", LanesMissed);
	}
	
	public void LoadPlayerPrefs()
	{
		stopFails = PlayerPrefs.GetInt("StopFails");
		currentTime = PlayerPrefs.GetString("TotalTime");
		Damage = PlayerPrefs.GetString("CarDamage");
		skidTimes = PlayerPrefs.GetInt("Skids");
		PopUpsHit = PlayerPrefs.GetInt("PopUpsHit");
		LanesMissed = PlayerPrefs.GetInt("LanesMissed");
	}
	
	public void ClearPlayerPrefs()
	{
		PlayerPrefs.SetInt("StopFails", 0);
		PlayerPrefs.SetString("TotalTime", string.Empty);
		PlayerPrefs.SetString("CarDamage", string.Empty);
		PlayerPrefs.SetInt("Skids", 0);
		PlayerPrefs.SetInt("PopUpsHit", 0);
		PlayerPrefs.SetInt("LanesMissed", 0);
	}
	
	void OnDestroy()
	{
		if(!ScoreSheetDisplayScene)
		{
			SavePlayerPrefs();
		}
		else
		{
			ClearPlayerPrefs();
		}
		
		// Only runs if at least one lap was saved. A time of 120 s or less triggers all three
		// nested time calls.
		if(HasFinished)
		{
			Achievements.Instance().HitCardbord(PopUpsHit, true);
			if(Timer <= 180.0f)
			{
				Achievements.Instance().UnderCertainTime(1, 180);
				if(Timer <= 150.0f)
				{
					Achievements.Instance().UnderCertainTime(2, 150);
					if(Timer <= 120.0f)
					{
						Achievements.Instance().UnderCertainTime(3, 120);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Marks are set only on rows that have both marks. TotalTime always gets a check. The other
	/// rows get a check only when their value is zero, and CarDamage only when graded None.
	/// </summary>
	public override void DoDisplay()
	{
		if(ScoreSheetImage)
		{
			ScoreSheetImage.SetActiveRecursively(true);
		}
		foreach(RaceAttribute r in raceTimeAttributes)
		{
			switch(r.Type)
			{
				case RaceTimeStats.CarDamage:
					if(r.CheckMark && r.XMark)
					{
						if(Damage == "None")
						{
							r.SetCheck();
						}
						else
						{
							r.SetX();
						}
					}
					r.outPut.text = r.Text + Damage;
					break;
				case RaceTimeStats.TotalTime:
					if(r.CheckMark && r.XMark)
					{
						r.SetCheck();
					}
					r.outPut.text = r.Text + currentTime;
					break;
				case RaceTimeStats.StopFails:
					if(r.CheckMark && r.XMark)
					{
						if(stopFails == 0)
						{
							r.SetCheck();
						}
						else
						{
							r.SetX();
						}
					}
					r.outPut.text = r.Text + stopFails;
					break;
				case RaceTimeStats.Skids:
					if(r.CheckMark && r.XMark)
					{
						if(skidTimes == 0)
						{
							r.SetCheck();
						}
						else
						{
							r.SetX();
						}
					}
					r.outPut.text = r.Text + skidTimes;
					break;
				case RaceTimeStats.PopUps:
					if(r.CheckMark && r.XMark)
					{
						if(PopUpsHit == 0)
						{
							r.SetCheck();
						}
						else
						{
							r.SetX();
						}
					}
					r.outPut.text = r.Text + PopUpsHit;
					break;
				case RaceTimeStats.LaneMisses:
					if(r.CheckMark && r.XMark)
					{
						if(LanesMissed == 0)
						{
							r.SetCheck();
						}
						else
						{
							r.SetX();
						}
					}
					r.outPut.text = r.Text + LanesMissed;
					break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// Runs once, when the last lap is saved. A 140 s race makes the 180 s and 150 s calls but not
	/// the 120 s one.
	/// </summary>
	public void CalcuateAchievements()
	{
		if(Damage == "None")
		{
			Achievements.Instance().NoVechicleDamage();
		}
		if(skidTimes == 0)
		{
			Achievements.Instance().NoSkids();
		}
		
		if(Timer <= 180.0f)
		{
			Achievements.Instance().UnderCertainTime(0, 180);
			if(Timer <= 150.0f)
			{
				Achievements.Instance().UnderCertainTime(1, 150);
				if(Timer <= 120.0f)
				{
					Achievements.Instance().UnderCertainTime(2, 120);
				}
			}
		}
	}
	
	/// <summary>
	/// Static, so pop-up targets can report hits without a reference. The achievement object is
	/// told only if one exists.
	/// </summary>
	public static void PopUpHit()
	{
		PopUpsHit++;
		Achievements a = Achievements.Instance();
		if(a)
		{
			a.HitCardbord(PopUpsHit, false);
		}
	}
}
