/*
 * Counts the arrow markers the car drives through and reports them to the score sheet. Start finds
 * every object tagged Arrow and sets the expected total to that count times the lap count, plus an
 * offset. Entering an arrow swaps its texture and untags it so it scores only once. Entering an
 * ArrowReset trigger retags and restores every arrow for the next lap. Calculate adds up misses
 * reported by trigger volumes and plays an instructor warning once they pass a threshold.
 */
using UnityEngine;

public class ArrowCounter : MonoBehaviour 
{
	
	GameObject[] Arrows;
	
	public Texture ReplacementArrow;
	
	Texture mOriginal;
	
	/// <summary>
	/// The hit and missed counts are static and reset in Awake.
	/// </summary>
	static uint ArrowsHit;
    static uint ArrowsMissed;

    public int ArrowOffset;

    public static uint ArrowSoundIncrement = 2;
    
    public static uint GetArrowsMissed()
    {
        return ArrowsMissed;
    }

    void Awake()
	{
		ArrowsHit = 0;
		ArrowsMissed = 0;
	}
	
	void Start()
	{
		Arrows = GameObject.FindGameObjectsWithTag("Arrow");
		LapRecognition lap = LapRecognition.Instance();
	    ScoreSheet sheet = ScoreSheet.Instance();
	    // Example: 10 arrows over 2 laps with an offset of 3 gives a total of 23.
	    int setVal = Arrows.Length;
		if(lap)
		{
			setVal		*= lap.NumberOfLaps;
		}
	    if (sheet)
	    {
	        sheet.SetTotalArrows(setVal + ArrowOffset);
	    }

	}
	
	void OnTriggerEnter( Collider col )
	{
		
		if( col.gameObject.tag == "Arrow" && !FadeStage.Instance().IsFading() )
		{
			// The texture of the first arrow hit is kept, and ResetArrows restores every arrow to
			// it.
			if(!mOriginal)
			{
				mOriginal = col.gameObject.renderer.material.mainTexture;				
			}
			
			col.gameObject.renderer.material.mainTexture = ReplacementArrow;
			// While untagged, the arrow can't be counted again until ResetArrows retags it.
			col.gameObject.tag = "Untagged";
		    ScoreSheet sheet = ScoreSheet.Instance();
		    if (sheet)
		    {
		        sheet.ArrowHit();
		    }

			++ArrowsHit;
		}
		else if( col.gameObject.tag == "ArrowReset")
		{
			ResetArrows();
		}
	}
	
	void ResetArrows()
	{
		// Nothing is restored before any arrow has been hit, because mOriginal is only set on a
		// hit.
		if(mOriginal)
		{
			foreach(GameObject arrow in Arrows)
			{
				arrow.renderer.material.mainTexture = mOriginal;				
				arrow.tag = "Arrow";
			}			
		}    
 
	}
	
	public static uint GetArrowsHit()
	{
		return ArrowsHit;
	}

    public static void Calculate(uint arrowsMissed)
    {
        ArrowsMissed += arrowsMissed;
        // With the default increment of 2, the warning plays on the third accumulated miss and the
        // count restarts at zero.
        if (ArrowsMissed > ArrowSoundIncrement)
        {
            ArrowsMissed = 0;
            InstructorSounds.Instance().PlayArrowsMissed();
        }
    }

}
