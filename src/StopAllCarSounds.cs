using UnityEngine;

/// <summary>
/// Used when the game starts a brief.
/// This command is applied to the entire car. 
/// </summary>
public class StopAllCarSounds : MonoBehaviour 
{
	/// <summary>
	/// This is used to instance this object.
	/// </summary>
	static StopAllCarSounds mInstance;
	/// <summary>
	/// Used to reference and call car sounds.
	/// </summary>
	public CarSounds sounds;
	/// <summary>
	/// Used to set array.
	/// </summary>
	public AudioSource[] carSoundSources;
	
	
	/// <summary>
	/// Returns null until some instance has run Start.
	/// </summary>
	public static StopAllCarSounds Instance() { return mInstance; }
	
	/// <summary>
	/// Initialize the brief.
	/// </summary>
	void Start() 
	{
		// The first instance to start keeps the slot; later ones are never registered.
		if (!mInstance)
		{
			mInstance = this;
		}
	}
	
	/// <summary>
	/// Turn off all sounds in the car sound sounds array tin the inspector
	/// </summary>
	public void StopIt()
	{
		// Both sounds and every entry in carSoundSources must be assigned, or this throws.
		sounds.enabled = false;
		
		// Sources are disabled, not just stopped, so they stay silent until re-enabled elsewhere.
		foreach(AudioSource a in carSoundSources)
		{
			a.enabled = false;
		}
	}
}
