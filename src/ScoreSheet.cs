/*
 * Keeps the course's counts of arrows hit, cones hit, sign-switch misses and traffic violations,
 * which other scripts raise through the static instance. DoDisplay shows the sheet image and
 * writes each configured row as its Text followed by the matching count. Start hides the image, so
 * the sheet stays hidden until DoDisplay runs.
 */
using UnityEngine;

/// <summary>
/// Counts a course's arrows, cones, sign-switch misses and traffic violations for the score sheet.
/// </summary>
public class ScoreSheet : ScoreSheetBase
{
	/// <summary>
	/// Each ScoreSheetAttr row picks one of these values, and DoDisplay picks the count to print by
	/// it.
	/// </summary>
	public enum ScoreSheetStats
	{
		Arrows = 1,
		ConesHit = 2,
		SignSwitchMisses = 3,
		TrafficViolations = 4
	}
	[System.Serializable]
	public class ScoreSheetAttr
	{
		public UILabel outPut;
		public string Text;
		public ScoreSheetStats Type;
	}

	static ScoreSheet mInstance;
	public GameObject ScoreSheetImage;
	public ScoreSheetAttr[] scoreSheetAttributes;
	int TotalArrows;
	int ArrowsHit;
	int ConesHit;
	int SignSwitchMisses;
	int TrafficViolations;

	public static ScoreSheet Instance()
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

	void Start()
	{
		if(ScoreSheetImage)
		{
			ScoreSheetImage.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// TotalArrows stays 0 until this is called, so the Arrows row reads "... out of 0".
	/// </summary>
	public void SetTotalArrows(int total)
	{
		TotalArrows = total;
	}

	public void ArrowHit()
	{
		++ArrowsHit;
	}

	public void ConeHit()
	{
		++ConesHit;
	}

	public int GetConeHit()
	{
		return ConesHit;
	}

	public void SignSwitchMiss()
	{
		++SignSwitchMisses;
	}

	public void IncTrafficViolations()
	{
		++TrafficViolations;
	}

	public override void DoDisplay()
	{
		if(ScoreSheetImage)
		{
			ScoreSheetImage.SetActiveRecursively(true);
		}
		foreach(ScoreSheetAttr attr in scoreSheetAttributes)
		{
			switch(attr.Type)
			{
				case ScoreSheetStats.Arrows:
					// With Text "Arrows: ", 3 arrows hit and SetTotalArrows(5), this row reads
					// "Arrows: 3 out of 5".
					attr.outPut.text = attr.Text + ArrowsHit + " out of " + TotalArrows;
					break;
				case ScoreSheetStats.ConesHit:
					attr.outPut.text = attr.Text + ConesHit;
					break;
				case ScoreSheetStats.SignSwitchMisses:
					attr.outPut.text = attr.Text + SignSwitchMisses;
					break;
				case ScoreSheetStats.TrafficViolations:
					attr.outPut.text = attr.Text + TrafficViolations;
					break;
				default:
					break;
			}
		}
	}
}
