/*
 * Tracks game achievements and a capped point total, persisting everything in PlayerPrefs: a key
 * named after an achievement marks it unlocked, and that name plus "JU" marks it as unlocked
 * recently. Awake registers every Achieve in a fixed order through InitUnLock, rebuilding the
 * unlocked and just-unlocked lists from stored keys, and DisplayAll's index ranges rely on that
 * order. The public event methods check the loaded scene and an exact count before routing through
 * UnlockAchieve. UnlockAchieve adds points, checks for the all-achievements award and starts a
 * metrics upload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Achieve{
	
	/// <summary>
	/// Points added to the total on unlock, also stored as the value of the achievement's
	/// PlayerPrefs key.
	/// </summary>
	public int pointWorth;
	protected bool unlocked;
	/// <summary>
	/// Mirrors the name+"JU" PlayerPrefs key, so the flag survives scene loads until
	/// ClearJustUnlocked resets it.
	/// </summary>
	protected bool justUnlocked;
	/// <summary>
	/// Used as the PlayerPrefs key, so two achievements with the same name share one unlocked
	/// state.
	/// </summary>
	public string achievementName = "Put lame pun here";
	public string desciption = "put lame pun info stuff here.";
	
	
	public bool GetJustUnlocked()
	{
		return justUnlocked;
	}
	
	public bool GetUnlocked()
	{
		return unlocked;	
	}
	
	/// <summary>
	/// Keeps the in-memory flag and the JU key in step: true writes the key, false deletes it.
	/// </summary>
	public void SetJustUnlocked(bool setting)
	{
		justUnlocked = setting;
		if (setting)
			PlayerPrefs.SetInt(achievementName + "JU", 1);
		else
			PlayerPrefs.DeleteKey(achievementName + "JU");
	}
	
	/// <summary>
	/// Serves both fresh unlocks and reloads of saved ones; the JU check restores the just-unlocked
	/// flag on reload without setting it for achievements already cleared.
	/// </summary>
	public void Unlock()
	{
		unlocked = true;
		Debug.Log("Unlocked: " + achievementName);
		PlayerPrefs.SetInt(achievementName, pointWorth);
		
		if (PlayerPrefs.HasKey(achievementName + "JU"))
			justUnlocked = true;
	}
}

[System.Serializable]
public class SkidOverallAcheivement : Achieve{
	
	/// <summary>
	/// Value of the stored OverallSkid counter at which this tier unlocks.
	/// </summary>
	public int numberToUnlock = 5;
}


/// <summary>
/// Scene component holding every achievement; Instance returns the first one to wake.
/// </summary>
public class Achievements : MonoBehaviour {
	
	//max number of points = 9999
	
	int overallskidIndex;
	
	/// <summary>
	/// Achievements whose JU flag is set, used for popups in Start and summed by GetJustPoints.
	/// </summary>
	List<Achieve> justUnlocked;
	/// <summary>
	/// Every unlocked achievement; its count against allAchivements drives CheckForAllAchive and
	/// DisplayAll's label.
	/// </summary>
	List<Achieve> currentUnlocked;
	/// <summary>
	/// Every registered achievement in InitUnLock order; DisplayAll maps each icon's position to an
	/// index in this list.
	/// </summary>
	List<Achieve> allAchivements;
	
	//levels
	const string vhi = "Final_Vehicle Handling Instruction";
	const string vh = "Final_Vehicle Handling Course";
	const string aa = "Final_Accident Avoidance";
	const string so = "Final_Sensory Overload";
	const string idi = "Final_Impaired Driving No Distractions";
	const string id = "Final_Impaired Driving";
	const string dp = "Final_Danger Zone";
	
	
	//overall
	public List<SkidOverallAcheivement> SkidOverals;
	
	/// <summary>
	/// Set by the first Awake only; later instances are not stored here.
	/// </summary>
	private static Achievements mInst;
	
	//VHI Achievements
	public Achieve vhiNoVechicleDamage;
	public Achieve vhiNoSkids;
	public Achieve vhiPerfectStop;
	
	//vh acheivements
	public Achieve vhNoVechicleDamage;
	public Achieve vhNoSkids;
	public Achieve vhUnder180sec;
	public Achieve vhUnder150sec;
	public Achieve vhUnder120sec;
	
	//id acheivements	
	public Achieve idCones10;
	public Achieve idCones20;
	public Achieve idCones30;
	public Achieve idMissedStop;
	
	
	//so acheivements
	public Achieve soText1;
	public Achieve soText3;
	public Achieve soText6;
	public Achieve soRadio1;
	public Achieve soRadio3;
	public Achieve soRadio6;
	
	//aa acheivements
	public Achieve aaHit10;
	public Achieve aaUnder4;
	public Achieve aaUnder2;
	public Achieve aaNoHit;
	public Achieve aaUnder150sec;
	public Achieve aaUnder180sec;
	public Achieve aaUnder210sec;
	public Achieve aaCorrectLane;
	
	//Shop Acheivements	
	public Achieve shop1Vech;
	public Achieve shop3Vech;
	public Achieve shopAllVech;
	public Achieve shopPaint;
	public Achieve shopDecal;
	
	public Achieve Total;
	
	public Achieve AllAchive;
	
	/// <summary>
	/// Loaded from the "Points" key in InitUnLock and saved back by IncPoints.
	/// </summary>
	int totalPoints;
	
	//misc.. stuff
	bool InitPref;
	
	
	public static Achievements Instance()
	{
		return mInst;
	}
	
	public int GetPoints()
	{
		return totalPoints;
	}
	
	
	void Awake()
	{
		if(!mInst)
		{
			mInst = this;
		}
		// The lists must exist before InitUnLock, since Unlock and the skid loop add to them.
		justUnlocked = new List<Achieve>();	
		allAchivements = new List<Achieve>();
		currentUnlocked = new List<Achieve>();
		InitUnLock();
	}
	
	// Use this for initialization
	void Start ()
	{
	
		// Start runs after Awake for scene objects, so justUnlocked is already rebuilt from the JU
		// keys here.
		ShowAchivement showAchivement = ShowAchivement.Instance();
		
		if (showAchivement)
		{
			foreach(Achieve acheive in justUnlocked)
			{
				Debug.Log(acheive.achievementName);
				// A name+"HBD" key suppresses the popup for that achievement.
				if (!PlayerPrefs.HasKey(acheive.achievementName + "HBD"))
					showAchivement.ChangeAchivementText(acheive);	
			}
		}
	
		
		
	}
	// Update is called once per frame
	void Update ()
	{
	
		// Records the current scene name and index once, on the first frame.
		if (!InitPref)
		{
			PlayerPrefs.SetString("Level", Application.loadedLevelName);
			PlayerPrefs.SetInt("LevelInt", Application.loadedLevel);
			InitPref = true;
		}
		
		
	}
	
	
	/// <summary>
	/// Registration order here fixes the indexes DisplayAll uses, so an achievement added out of
	/// place shifts every hover label after it.
	/// </summary>
	public void InitUnLock()
	{
		Unlock(vhiNoVechicleDamage);
		Unlock(vhiNoSkids);
		Unlock(vhiPerfectStop);	
			
		
		Unlock(vhNoVechicleDamage);
		Unlock(vhNoSkids);
		Unlock(vhUnder180sec);
		Unlock(vhUnder150sec);
		Unlock(vhUnder120sec);
		
		string overallSkids = "OverallSkid";
		// The three skid tiers are registered directly rather than through Unlock, taking indexes
		// 8 to 10; SkidOverals needs at least three entries.
		allAchivements.Add(SkidOverals[0]);
		allAchivements.Add(SkidOverals[1]);
		allAchivements.Add(SkidOverals[2]);
		if (PlayerPrefs.HasKey(overallSkids))
		{
			int amount = PlayerPrefs.GetInt(overallSkids);
			// Tiers are tested in list order and overallskidIndex counts each one met, so
			// IncOverallSkids resumes at the first tier not reached, provided thresholds ascend.
			foreach(SkidOverallAcheivement skidAchieve in SkidOverals)
			{
				if (amount >= skidAchieve.numberToUnlock)
				{
					skidAchieve.Unlock();
					currentUnlocked.Add(skidAchieve);
					if (skidAchieve.GetJustUnlocked())
						justUnlocked.Add(skidAchieve);
					overallskidIndex ++;
				}
			}
		}
			
		else
		{	
			Debug.Log("Making player pref");
			// On first run, seeds the counter so IncOverallSkids reads 0 from it.
			PlayerPrefs.SetInt(overallSkids, 0);
		}
		
		
		
		
		Unlock(aaHit10);
		Unlock(aaUnder4);
		Unlock(aaUnder2);
		Unlock(aaNoHit);
		Unlock(aaUnder150sec);
		Unlock(aaUnder180sec);
		Unlock(aaUnder210sec);
		Unlock(aaCorrectLane);
		
		Unlock(soText1);
		Unlock(soText3);
		Unlock(soText6);
		Unlock(soRadio1);
		Unlock(soRadio3);
		Unlock(soRadio6);
		
		Unlock(idCones10);
		Unlock(idCones20);
		Unlock(idCones30);
		Unlock(idMissedStop);
		
		Unlock(shop1Vech);
		Unlock(shop3Vech);
		Unlock(shopAllVech);	
		Unlock(shopPaint);
		Unlock(shopDecal);
		
		// AllAchive is registered last, and CheckForAllAchive compares the unlocked count with the
		// total minus one for it.
		Unlock(Total);
		Unlock(AllAchive);
		
		if (PlayerPrefs.HasKey("Points"))
		{
			totalPoints = PlayerPrefs.GetInt("Points");
		}
	}
	
	/// <summary>
	/// Registers an achievement and, if its key is stored, restores it as unlocked; it never writes
	/// a new unlock.
	/// </summary>
	public void Unlock(Achieve achievement)
	{
		allAchivements.Add(achievement);
		if (PlayerPrefs.HasKey(achievement.achievementName))
		{
			currentUnlocked.Add(achievement);
			achievement.Unlock();
			if (achievement.GetJustUnlocked())
				justUnlocked.Add(achievement);
		}
	}
	
	
	void CheckForAllAchive()
	{
		// Fires when every registered achievement except AllAchive is unlocked: with 36
		// registered, the 35th unlock triggers it.
		if (currentUnlocked.Count == allAchivements.Count-1)
		{
			
			// AllAchive does not go through UnlockAchieve, so its points are added here and no
			// metrics upload starts for it.
			justUnlocked.Add(AllAchive);
			currentUnlocked.Add(AllAchive);
			AllAchive.Unlock();
			AllAchive.SetJustUnlocked(true);
			IncPoints(AllAchive.pointWorth);
			ShowAchivement.Instance().ChangeAchivementText(AllAchive);
			
			
		}
		
	}
	
	
	public void DisplayAll(GameObject panel)
	{
		
		// Icons are filled by position, so the panel may hold no more AchievementIcon children
		// than there are registered achievements.
		AchievementIcon[] icons = panel.GetComponentsInChildren<AchievementIcon>();
		int currentIndex = 0;
		
		foreach(AchievementIcon icon in icons)
		{
			string hoverText = "Overall";
			// Index ranges follow the registration order in InitUnLock: 0-2 VHI, 3-7 VH, 11-18 AA,
			// 19-24 SO, 25-28 ID; the skid tiers (8-10), shop awards, Total and AllAchive stay Overall.
			if (currentIndex <= 2)
			{
				hoverText = "Vehicle Handling Instruction";
			}
			else if (currentIndex > 2 && currentIndex <= 7)
			{
				hoverText = "Vehicle Handling";
			}
			else if (currentIndex > 24 && currentIndex <= 28)
			{
				hoverText = "Impaired Driving";
			}
			else if (currentIndex > 18 && currentIndex <= 24)
			{
				hoverText = "Sensory Overload";
			}
			else if (currentIndex > 10 && currentIndex <= 18)
			{
				hoverText = "Accident Avoidance";
			}
		
			icon.SetAchivement(allAchivements[currentIndex], currentUnlocked.Count, allAchivements.Count, hoverText);
			currentIndex ++;
		}
		
		
		// Expects at least four ChangeLabel children in this order; the last shows a line such as
		// "12 out of 36 unlocked".
		ChangeLabel[] changeLabels = panel.GetComponentsInChildren<ChangeLabel>();
		
		changeLabels[0].ChangeText(string.Empty);
		changeLabels[1].ChangeText("Click on an Achievement to see its description.");
		changeLabels[2].ChangeText("0");
		changeLabels[3].ChangeText(currentUnlocked.Count + " out of " + allAchivements.Count + " unlocked");
		
		
	}
	
	/// <summary>
	/// Adds to the stored OverallSkid counter while tiers remain and unlocks at most one tier per
	/// call: stored 3 plus 4 gives 7, which meets a threshold of 5, so that tier unlocks and 7 is
	/// stored.
	/// </summary>
	public void IncOverallSkids(int amount)
	{
		
		if (overallskidIndex < SkidOverals.Count)
		{
			int currentAmount = PlayerPrefs.GetInt("OverallSkid");
			currentAmount += amount;
			Debug.Log(currentAmount);
			if (currentAmount >= SkidOverals[overallskidIndex].numberToUnlock)
			{
				ShowAchivement.Instance().ChangeAchivementText(SkidOverals[overallskidIndex]);
				UnlockAchieve(SkidOverals[overallskidIndex]);
				overallskidIndex ++;
				
			}
		
			// The counter is saved even when no tier unlocks, so progress accumulates across calls
			// and sessions.
			PlayerPrefs.SetInt("OverallSkid", currentAmount);
		}
	}
	
	///////////////////////////////////////////////////
	/// Leveled Operations - Acheivements
	///////////////////////////////////////////////////
	
	public void NoVechicleDamage()
	{
		// These unlocks show no popup now; the JU key written by UnlockAchieve lets Start show
		// them the next time this component starts.
		switch(Application.loadedLevelName)
		{
			case vhi://Vehicle Handling Instructions
				if (!PlayerPrefs.HasKey(vhiNoVechicleDamage.achievementName))
				{
					UnlockAchieve(vhiNoVechicleDamage);
				}
			break;
			case vh://VEHICLE HANDLING COURSE
				if (!PlayerPrefs.HasKey(vhNoVechicleDamage.achievementName))
				{
					UnlockAchieve(vhNoVechicleDamage);
				}
			break;
			
		}
	}
	public void NoSkids()
	{
		switch(Application.loadedLevelName)
		{
				
			case vhi://Vehicle Handling Instructions
				if (!PlayerPrefs.HasKey(vhiNoSkids.achievementName))
					UnlockAchieve(vhiNoSkids);
			break;
			case vh://VEHICLE HANDLING COURSE	
				if (!PlayerPrefs.HasKey(vhNoSkids.achievementName))
				{
					UnlockAchieve(vhNoSkids);
				}
			break;
		}
	}
	
	/// <summary>
	/// number must equal a threshold exactly; the course scene maps 120, 150 and 180 to the
	/// matching vh awards, while the aa scene maps 180, 150 and 120 to aaUnder210sec, aaUnder180sec
	/// and aaUnder150sec.
	/// </summary>
	public void UnderCertainTime(int indexes, int number)
	{
		switch(Application.loadedLevelName)
		{
			
			case vh://Vehicle Handling
				if (!PlayerPrefs.HasKey(vhUnder120sec.achievementName) && number == 120 )
				{
					UnlockAchieve(vhUnder120sec);
				}
				if (!PlayerPrefs.HasKey(vhUnder150sec.achievementName) && number == 150 )
				{
					UnlockAchieve(vhUnder150sec);
				}
				if (!PlayerPrefs.HasKey(vhUnder180sec.achievementName) && number == 180 )
				{
					UnlockAchieve(vhUnder180sec);
				}
			break;
			case aa:
				if (!PlayerPrefs.HasKey(aaUnder210sec.achievementName) && number == 180 )
				{
					UnlockAchieve(aaUnder210sec);
				}
				if (!PlayerPrefs.HasKey(aaUnder180sec.achievementName) && number == 150 )
				{
					UnlockAchieve(aaUnder180sec);
				}
				if (!PlayerPrefs.HasKey(aaUnder150sec.achievementName) && number == 120 )
				{
					UnlockAchieve(aaUnder150sec);
				}
			break;
		}
	}
	
	public void PerfectStop()
	{
		switch(Application.loadedLevelName)
		{
			
			case vhi://Vehicle Handling Instructions
				if (!PlayerPrefs.HasKey(vhiPerfectStop.achievementName))
				{
					// Unlike NoSkids, this shows the popup at once.
					ShowAchivement.Instance().ChangeAchivementText(vhiPerfectStop);
					UnlockAchieve(vhiPerfectStop);
				}
			break;
		}
	}
	
	public void MissedStopSign()
	{
		switch(Application.loadedLevelName)
		{
			case id://id
				if (!PlayerPrefs.HasKey(idMissedStop.achievementName))
				{
					ShowAchivement.Instance().ChangeAchivementText(idMissedStop);
					UnlockAchieve(idMissedStop);
				}
				break;
			
		}
	}
	
	public void HitCones(int number)
	{
		switch(Application.loadedLevelName)
		{
			
			
		}
	}
	public void HitDrunkCones(int number)
	{	
		switch(Application.loadedLevelName)
		{
			case id:
				// Thresholds match exactly, so a count of 15 unlocks nothing; each award fires
				// only on a call passing 10, 20 or 30.
				if (!PlayerPrefs.HasKey(idCones10.achievementName) && number == 10)
				{
					ShowAchivement.Instance().ChangeAchivementText(idCones10);
					UnlockAchieve(idCones10);
				}
				if (!PlayerPrefs.HasKey(idCones20.achievementName) && number == 20)
				{
					ShowAchivement.Instance().ChangeAchivementText(idCones20);
					UnlockAchieve(idCones20);
				}
				if (!PlayerPrefs.HasKey(idCones30.achievementName) && number == 30)
				{
					ShowAchivement.Instance().ChangeAchivementText(idCones30);
					UnlockAchieve(idCones30);
				}
			break;
		}
	}
	
	public void AllArrowsFollowed()
	{
		switch(Application.loadedLevelName)
		{
			case idi:
			break;
		}
	}
	
	public void Texts(int number)
	{
		switch(Application.loadedLevelName)
		{
			
			case so:
				if (!PlayerPrefs.HasKey(soText1.achievementName) && number == 1)
				{
					ShowAchivement.Instance().ChangeAchivementText(soText1);
					UnlockAchieve(soText1);
				}
				if (!PlayerPrefs.HasKey(soText3.achievementName) && number == 3)
				{
					ShowAchivement.Instance().ChangeAchivementText(soText3);
					UnlockAchieve(soText3);
				}
				if (!PlayerPrefs.HasKey(soText6.achievementName) && number == 6)
				{
					ShowAchivement.Instance().ChangeAchivementText(soText6);
					UnlockAchieve(soText6);
				}
			break;
		}
	}
	
	
	public void Radio(int number)
	{
		switch(Application.loadedLevelName)
		{
			case so:
				if (!PlayerPrefs.HasKey(soRadio1.achievementName) && number == 1)
				{
					ShowAchivement.Instance().ChangeAchivementText(soRadio1);
					UnlockAchieve(soRadio1);
				}
				if (!PlayerPrefs.HasKey(soRadio3.achievementName) && number == 3)
				{
					ShowAchivement.Instance().ChangeAchivementText(soRadio3);
					UnlockAchieve(soRadio3);
				}
				if (!PlayerPrefs.HasKey(soRadio6.achievementName) && number == 6)
				{
					ShowAchivement.Instance().ChangeAchivementText(soRadio6);
					UnlockAchieve(soRadio6);
				}
			break;
		}
	}
	
	public void Totaling()
	{
		// The JU key is rewritten as a string after UnlockAchieve; Achieve.Unlock only tests that
		// the key exists.
		if (!PlayerPrefs.HasKey( Total.achievementName ) )
		{
			UnlockAchieve(Total);
			PlayerPrefs.SetString(Total.achievementName+"JU", string.Empty);
		}
	}
	
	/// <summary>
	/// End-of-run counts stack: number 1 with isEnded unlocks aaUnder4 and aaUnder2, 0 unlocks all
	/// three; aaHit10 fires mid-run only when number is exactly 10.
	/// </summary>
	public void HitCardbord(int number, bool isEnded)
	{
		switch(Application.loadedLevelName)
		{
			case aa:
				if (!PlayerPrefs.HasKey(aaUnder4.achievementName) && number <= 4 && isEnded)
				{
					UnlockAchieve(aaUnder4);
				}
				if (!PlayerPrefs.HasKey(aaUnder2.achievementName) && number <= 2 && isEnded)
				{
					UnlockAchieve(aaUnder2);
				}
				if (!PlayerPrefs.HasKey(aaNoHit.achievementName) && number == 0 && isEnded)
				{
					UnlockAchieve(aaNoHit);
				}
				if (!PlayerPrefs.HasKey(aaHit10.achievementName) && number == 10 && !isEnded)
				{
					ShowAchivement.Instance().ChangeAchivementText(aaHit10);
					UnlockAchieve(aaHit10);
				}
			break;
		}
	}
	
	/// <summary>
	/// Works in any scene, unlike the level methods above; the shop methods below do too.
	/// </summary>
	public void CorrectLaneChosen()
	{
		if (!PlayerPrefs.HasKey(aaCorrectLane.achievementName))
		{
			ShowAchivement.Instance().ChangeAchivementText(aaCorrectLane);
			UnlockAchieve(aaCorrectLane);
		}
	}
	
	public void BuyPaint()
	{
		if (!PlayerPrefs.HasKey(shopPaint.achievementName))
		{
			ShowAchivement.Instance().ChangeAchivementText(shopPaint);
			UnlockAchieve(shopPaint);
		}
	}
	
	/// <summary>
	/// number is compared exactly: 1, 3 and 4 unlock the one, three and all-vehicle awards, and any
	/// other count does nothing.
	/// </summary>
	public void BuyCar(int number)
	{
		if (!PlayerPrefs.HasKey(shop1Vech.achievementName) && number == 1)
		{
			ShowAchivement.Instance().ChangeAchivementText(shop1Vech);
			UnlockAchieve(shop1Vech);
		}
		if (!PlayerPrefs.HasKey(shop3Vech.achievementName) && number == 3)
		{
			ShowAchivement.Instance().ChangeAchivementText(shop3Vech);
			UnlockAchieve(shop3Vech);
		}
		if (!PlayerPrefs.HasKey(shopAllVech.achievementName) && number == 4)
		{
			ShowAchivement.Instance().ChangeAchivementText(shopAllVech);
			UnlockAchieve(shopAllVech);
		}
	}
	
	public void BuyDecal()
	{
		if (!PlayerPrefs.HasKey(shopDecal.achievementName))
		{
			ShowAchivement.Instance().ChangeAchivementText(shopDecal);
			UnlockAchieve(shopDecal);
		}
			
	}
	///////////////////////////////////////////////
	///
	///////////////////////////////////////////////
	
	public void IncPoints(int amount)
	{
		// Clamped, so 9950 plus 100 stores 9999.
		totalPoints += amount;
		if (totalPoints > 9999)
			totalPoints = 9999;
		PlayerPrefs.SetInt("Points", totalPoints);	
	}
	
	/// <summary>
	/// The achievement must be in currentUnlocked before CheckForAllAchive counts, or the
	/// all-achievements award would trigger one unlock late.
	/// </summary>
	private void UnlockAchieve(Achieve achievement)
	{
		achievement.Unlock();
		currentUnlocked.Add(achievement);
		justUnlocked.Add(achievement);
		achievement.SetJustUnlocked(true);
		
		IncPoints(achievement.pointWorth);
		CheckForAllAchive();
		// Runs as a coroutine on this component, so it stops if this object is destroyed or
		// deactivated.
		StartCoroutine(StatStoring.SaveMetrics(achievement.achievementName, achievement.pointWorth, (int)StatStoring.MetricType.ACHIEVEMENT_UNLOCK));
		
	}
	
	/// <summary>
	/// Clears the flags and JU keys but leaves the list unchanged, so GetJustPoints still counts
	/// these entries while this instance lives.
	/// </summary>
	public void ClearJustUnlocked()
	{
		foreach(Achieve achievement in justUnlocked)
		{
			achievement.SetJustUnlocked(false);
		}
	}
	
	/// <summary>
	/// Sums pointWorth over justUnlocked, e.g. unlocks worth 10 and 25 give 35.
	/// </summary>
	public int GetJustPoints()
	{
		int amount = 0;
			
		foreach(Achieve achieve in justUnlocked)
			amount+= achieve.pointWorth;
		return amount;
		
	}
	
	
}
