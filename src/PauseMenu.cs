using UnityEngine;

/// <summary>
/// Escape pauses and unpauses the game; a disabled menu no longer pauses.
/// </summary>
public class PauseMenu : MonoBehaviour
{
	public GameObject pauseMenuPanel;
	public static bool IsPaused;

	void Awake()
	{
		// A new scene starts unpaused.
		IsPaused = false;
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(IsPaused)
			{
				UnPause();
			}
			else
			{
				Pause();
			}
		}
	}

	void Pause()
	{
		IsPaused = true;
		Time.timeScale = 0.0f;
		pauseMenuPanel.SetActiveRecursively(true);
	}

	public void UnPause()
	{
		IsPaused = false;
		Time.timeScale = 1.0f;
		pauseMenuPanel.SetActiveRecursively(false);
	}
}
