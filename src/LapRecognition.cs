/*
 * Counts laps at a finish trigger that accepts the player only after every LapCheckPoint-tagged
 * object has reported a hit through Check. Each accepted pass advances the lap and clears both the
 * checkpoints' flags and the hit count. After the last lap it shows the score sheet. If
 * configured, it also saves the race time with the car's damage and fades to the next level.
 * Update keeps two HUD texts showing the current lap.
 */
using UnityEngine;

public class LapRecognition : MonoBehaviour 
{

    public int NumberOfLaps = 2;
    int mCurrentLap = 1;
    GameObject[] CheckPoints;
    int CheckPointsHit;
    public GUIText text1;
    public GUIText text2;
	public bool TakeCareOfLoadingNextLevel;
	public string NexLevelName;
	public RaceTimer raceTimer;
    
    static LapRecognition mInstance;

    public static LapRecognition Instance()
    {
        return mInstance;
    }

    public void Check()
    {
        CheckPointsHit++;
    }

    void Awake()
    {
        if (!mInstance)
        {
            mInstance = this;
        }
    }

    void Start()
    {
        CheckPoints = GameObject.FindGameObjectsWithTag("LapCheckPoint");
    }

    void OnTriggerEnter(Collider col)
    {
        // If the scene has no checkpoints, every player pass through this trigger completes a lap.
        if (col.gameObject.tag == "Player" && CheckPointsHit >= CheckPoints.Length)
        {
            Debug.Log("Lap Complete" + mCurrentLap);
            ++mCurrentLap;
            ResetCheckPoints();
            CheckPointsHit = 0;
            if (mCurrentLap > NumberOfLaps)
            {
                ScoreSheet score = ScoreSheet.Instance();
                if(score)
                {
                    score.DoDisplay();
                }
				CarDamage dmg = col.gameObject.transform.root.GetComponent<CarDamage>();
				if(TakeCareOfLoadingNextLevel)
				{
					LoadNextLevel(dmg);
				}
            }
        }
    }

    void ResetCheckPoints()
    {
        foreach (GameObject obj in CheckPoints)
        {
            obj.GetComponent<LapRecognitionCheckPoint>().HasBeenHit = false;
        }
    }

    public int GetCurrentLap()
    {
        // After the final lap the display stays on the last lap number, for example 2 out of 2
        // rather than 3.
        if (IsComplete())
        {
            return NumberOfLaps;
        }
        return mCurrentLap;
    }

    public bool IsComplete()
    {
        return mCurrentLap > NumberOfLaps;
    }

    void Update()
    {
        text2.text = text1.text = "Lap " + GetCurrentLap() + " out of " + NumberOfLaps;
    }
	
	void LoadNextLevel( CarDamage dmg )
	{
		if(raceTimer)
		{
			raceTimer.SaveTime(dmg.GetDamage());
		}
        FadeStage.Instance().FadeOut(NexLevelName);
        
	}

    void OnDestroy()
    {
        // Restores normal time when leaving the scene, since fail menus elsewhere pause the game
        // by setting timeScale to 0.
        Time.timeScale = 1;
    }

}
