using UnityEngine;

/// <summary>
/// An award's icon on the achievements panel (its parent): white when unlocked, grey when locked.
/// Hovering shows the award's course and clicking its details in the panel's ChangeLabels.
/// </summary>
public class AchievementIcon : MonoBehaviour
{
	Achieve mAchieve;
	int mUnlocked;
	int mTotal;
	string mHoverText;

	public void SetAchivement(Achieve award, int unlocked, int total, string hoverText)
	{
		mAchieve = award;
		mUnlocked = unlocked;
		mTotal = total;
		mHoverText = hoverText;
		GetComponentInChildren<UISprite>().color = award.GetUnlocked() ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1.0f);
	}

	void OnHover(bool isOver)
	{
		if(isOver)
		{
			PanelLabels()[0].ChangeText(mHoverText);
		}
	}

	void OnClick()
	{
		if(mAchieve == null)
		{
			return;
		}
		ChangeLabel[] labels = PanelLabels();
		labels[0].ChangeText(mAchieve.achievementName);
		labels[1].ChangeText(mAchieve.desciption);
		labels[2].ChangeText(mAchieve.pointWorth.ToString());
		labels[3].ChangeText(mUnlocked + " out of " + mTotal + " unlocked");
	}

	// Taken in child order, as Achievements.DisplayAll takes them.
	ChangeLabel[] PanelLabels()
	{
		return transform.parent.gameObject.GetComponentsInChildren<ChangeLabel>();
	}
}
