using UnityEngine;

/// <summary>
/// Darkens or clears the screen with a blank full-screen texture. Fades run on real time, so they
/// also run while the game time is frozen.
/// </summary>
public class FadeStage : MonoBehaviour
{
	static FadeStage mInstance;
	public float FadeTime = 1.0f;
	Texture2D Blank;
	float Alpha;
	float StartAlpha;
	float TargetAlpha;
	float StartTime;
	bool Fading;
	string LevelToLoad;

	public static FadeStage Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		if(!mInstance)
		{
			mInstance = this;
		}
		Blank = new Texture2D(1, 1);
	}

	public bool IsFading()
	{
		return Fading;
	}

	/// <summary>
	/// Loads the level once fully dark; later calls keep the fade already running.
	/// </summary>
	public void FadeOut(string level)
	{
		if(LevelToLoad == null)
		{
			LevelToLoad = level;
			StartFade(1.0f);
		}
	}

	public void FadeHalfIn()
	{
		StartFade(0.5f);
	}

	public void FadeHalfOut()
	{
		StartFade(0.0f);
	}

	void StartFade(float target)
	{
		StartAlpha = Alpha;
		TargetAlpha = target;
		StartTime = Time.realtimeSinceStartup;
		Fading = true;
	}

	void Update()
	{
		if(!Fading)
		{
			return;
		}
		float elapsed = Time.realtimeSinceStartup - StartTime;
		if(elapsed < FadeTime)
		{
			Alpha = StartAlpha + (TargetAlpha - StartAlpha) * elapsed / FadeTime;
			return;
		}
		Alpha = TargetAlpha;
		Fading = false;
		if(LevelToLoad != null)
		{
			Application.LoadLevel(LevelToLoad);
		}
	}

	void OnGUI()
	{
		if(Alpha > 0.0f)
		{
			Color old = GUI.color;
			GUI.color = new Color(0.0f, 0.0f, 0.0f, Alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Blank);
			GUI.color = old;
		}
	}
}
