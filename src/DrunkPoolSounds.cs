using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One pool of drunk cone-hit lines, used from coneHitNumber hits on. drunkConeSounds is drawn
/// from; the copy kept by SetAvailible refills it once empty.
/// </summary>
[System.Serializable]
public class DrunkPoolSounds
{
	public int coneHitNumber;
	public List<AudioClip> drunkConeSounds = new List<AudioClip>();
	List<AudioClip> availible = new List<AudioClip>();

	public void SetAvailible(List<AudioClip> sounds)
	{
		availible = new List<AudioClip>(sounds);
	}

	public List<AudioClip> GetAvailible()
	{
		return availible;
	}
}
