using UnityEngine;

/// <summary>
/// Counts TimeBeforeLoad down while it cares, then loads LevelToLoad.
/// </summary>
public class CreditsTimer : MonoBehaviour
{
	public float TimeBeforeLoad = 10.0f;
	public int LevelToLoad = 0;
	bool care = true;

	public void SetCare(bool value)
	{
		care = value;
	}

	void Update()
	{
		if(care)
		{
			TimeBeforeLoad -= Time.deltaTime;
			if(TimeBeforeLoad <= 0.0f)
			{
				Application.LoadLevel(LevelToLoad);
			}
		}
	}
}
