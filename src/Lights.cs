/*
 * Runs the lane-choice light exercise. When the player enters this trigger, one of three green
 * lights is picked at random as the desired lane, once per round, and LaneTrigger then records the
 * lane actually taken. When StopSignLevelReset signals a stop, Update scores the round as correct
 * if the lanes match. It then turns all lights red and clears the round. The correct count is
 * static and is carried across a level reload through LastCorrectVal.
 */
using UnityEngine;

public class Lights : MonoBehaviour 
{
	public enum HitType
	{
		Left 	= 1,
		Middle  = 2,
		Right 	= 3
	}
	
    public GameObject greenLightOne;
    public GameObject greenLightTwo;
    public GameObject greenLightThree;
    public GameObject redLightOne;
    public GameObject redLightTwo;
    public GameObject redLightThree;
    float myRandomNumber;
    float colorPick;
    static int Correct;
    public int NumberOfCorrectRounds = 4;
    public static bool HasHappened = false;
    public static int LastCorrectVal;
    HitType CurrentHitType;
    HitType DesiredHitType;

    public static int GetCorrect()
    {
        return Correct;
    }

    public static void SetCorrect(int val)
    {
        Correct = val;
    }

    public bool isCorrect()
    {
        return CurrentHitType == DesiredHitType;
    }

    private static Lights mInstance;

    public static Lights Instance()
    {
        return mInstance;
    }
	
	void Awake()
	{
		if(!mInstance)
		{
			mInstance = this;
		}
        // Restores the count saved just before a reload, then clears the carry-over so it applies
        // only to that reload.
        Correct = LastCorrectVal;
        LastCorrectVal = 0;
	}

    void Start() 
    {
	    ShutOff();
    }

    void Update()
    {
        if (StopSignLevelReset.HasStopped)
        {
            // A round with no lane recorded has CurrentHitType 0, which also matches the cleared
            // desired lane, so this check keeps it from scoring.
            if ((CurrentHitType == DesiredHitType) && CurrentHitType != 0)
            {
                ++Correct;
                if (Correct >= NumberOfCorrectRounds)
                {
                }
            }
            ShutOff();
            StopSignLevelReset.HasStopped = false;
        }
    }

    void ShutOff()
    {
        greenLightOne.active = false;
        greenLightTwo.active = false;
        greenLightThree.active = false;
        redLightOne.active = true;
        redLightTwo.active = true;
        redLightThree.active = true;
        CurrentHitType = 0;
        DesiredHitType = 0;
        HasHappened = false;
    }
	
	void OnTriggerEnter(Collider coll)
	{
	    // Random.Range with integer arguments excludes the maximum, giving 1 to 12. Values 1 to 5
	    // pick Left (5 in 12), 6 picks Middle (1 in 12), and 7 to 12 pick Right (6 in 12).
	    myRandomNumber = Random.Range(1,13);
	    colorPick = myRandomNumber;

		if(coll.gameObject.tag == "Player" && !HasHappened)
		{
            if (colorPick <= 5)
            {
                DesiredHitType = HitType.Left;
                greenLightOne.active = true;
                redLightOne.active = false;
            }
            else if (colorPick == 6)
            {
                DesiredHitType = HitType.Middle;
                greenLightTwo.active = true;
                redLightTwo.active = false;
            }
            else if (colorPick >= 7)
            {
                DesiredHitType = HitType.Right;
                greenLightThree.active = true;
                redLightThree.active = false;
            }
            HasHappened = true;
		}
	}

    public bool SetCurrentHitType(HitType t)
    {
        if (CurrentHitType == 0)
        {
            CurrentHitType = t;
            return true;
        }
        return false;
    }

    public bool IsComplete()
    {
        return Correct >= NumberOfCorrectRounds;
    }

}
