/*
 * Keeps cone-hit and try counts for the lane-switching exercise and shows them on labels. The
 * counts survive scene loads through PlayerPrefs. In a driving scene they start cleared and are
 * saved when the object is destroyed. In the score-display scene they are loaded at Start and
 * cleared on destroy. DoDisplay reveals the sheet image and writes each configured label as its
 * prefix text followed by the matching count.
 */
using UnityEngine;

public class LaneSwitchingScoreSheet : ScoreSheetBase
{
	public enum LaneSwitchStats
	{
		/// <summary>
		/// Values start at 1, so an entry whose Type is left at 0 matches no case and its label is
		/// left alone.
		/// </summary>
		ConesHit 	= 1,
		TotalTries  = 2
	}
	[System.Serializable]
	public class LaneSwitchAttr
	{
		public UILabel outPut;
		public string Text;
		public LaneSwitchStats Type;
	}



    private static LaneSwitchingScoreSheet mInstance;
    public bool ScoreSheetDisplayScene;
    public GameObject ScoreSheetImage;
    public LaneSwitchAttr[] laneswitchAttributes;
    int Tries;
    int ConesHit;


    public static LaneSwitchingScoreSheet Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        // Only the first instance to wake becomes the singleton; later ones still run but can't be
        // reached through Instance.
        if (!mInstance)
        {
            mInstance = this;
        }
    }

    public void HitCone()
    {
        ++ConesHit;
    }

    public void NewTry()
    {
        ++Tries;
    }

    void Start()
    {
        if (ScoreSheetDisplayScene)
        {
            LoadPlayerPrefs();
        }
        else
        {
            ClearPlayerPrefs();
        }
        if (ScoreSheetImage)
        {
            ScoreSheetImage.SetActiveRecursively(false);
        }
    }

    public override void DoDisplay()
    {
        if (ScoreSheetImage)
        {
            ScoreSheetImage.SetActiveRecursively(true);
        }
		foreach( LaneSwitchAttr attr in laneswitchAttributes )
		{
			switch(attr.Type)
			{
				case LaneSwitchStats.ConesHit:
					attr.outPut.text = attr.Text + ConesHit.ToString();
					break;
				
				case LaneSwitchStats.TotalTries:
					attr.outPut.text = attr.Text + Tries.ToString();
					break;
				
				default:
					break;
			}
		}
    }

    void OnDestroy()
    {
        if (!ScoreSheetDisplayScene)
        {
            SavePlayerPrefs();
        }
        else
        {
            ClearPlayerPrefs();
        }
    }

    void LoadPlayerPrefs()
    {
        ConesHit = PlayerPrefs.GetInt("ConesHit");
        Tries = PlayerPrefs.GetInt("Tries");
    }

    void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("ConesHit", ConesHit);
        PlayerPrefs.SetInt("Tries", Tries);
    }

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.SetInt("ConesHit", 0);
        PlayerPrefs.SetInt("Tries", 0);
    }





}
