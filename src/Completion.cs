/*
 * Each frame, once laps are complete, grants achievements for no missed arrows and few cone hits,
 * then fades out to loadLevel.
 */
using UnityEngine;

public class Completion : MonoBehaviour {

	public LapRecognition lapsScript;
	public string loadLevel;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(lapsScript.IsComplete()){
			if (ArrowCounter.GetArrowsMissed() == 0)
			{
				Achievements.Instance().AllArrowsFollowed();
			}

			int cones = ScoreSheet.Instance().GetConeHit();
			// Thresholds nest, so 1 cone hit grants HitCones(2) and HitCones(1).
			if (cones <=2 )
			{
				Achievements.Instance().HitCones(2);

				if (cones <=1)
				{
					Achievements.Instance().HitCones(1);

					if (cones <=0)
					{
						Achievements.Instance().HitCones(0);
					}
				}
			}

			FadeStage.Instance().FadeOut(loadLevel);
		}
	}
}
