using UnityEngine;

/// <summary>
/// R turns the radio to the next station, and off after the last one. Each station turned to
/// counts towards the radio awards.
/// </summary>
public class RadioManager : MonoBehaviour
{
	static RadioManager mInstance;
	public string[] stationNames;
	public AudioClip[] stationClips;
	/// <summary>
	/// -1 while the radio is off.
	/// </summary>
	int currentStation = -1;
	int stationChanges;

	public static RadioManager Instance()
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

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.R))
		{
			NextStation();
		}
	}

	public string GetCurrentStation()
	{
		if(currentStation < 0)
		{
			return string.Empty;
		}
		return stationNames[currentStation];
	}

	void NextStation()
	{
		currentStation++;
		if(currentStation >= stationNames.Length)
		{
			currentStation = -1;
			audio.Stop();
			return;
		}
		audio.clip = stationClips[currentStation];
		audio.Play();
		stationChanges++;
		Achievements a = Achievements.Instance();
		if(a)
		{
			a.Radio(stationChanges);
		}
		InstructorSounds i = InstructorSounds.Instance();
		if(i)
		{
			i.PlayRadio();
		}
	}
}
