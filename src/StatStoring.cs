/*
 * Coroutine that posts a metric, a stored id, the platform number and a version string, then waits
 * for the reply. It does nothing when the device reports no network. Its body runs only when it is
 * iterated, for example through StartCoroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class StatStoring 
{
	public enum MetricType { NEW_PLAYER = 0, ACHIEVEMENT_UNLOCK }
	
	public static IEnumerator SaveMetrics(string name, int setting, int type)
	{
		
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			int platform = (int)Application.platform;

			string did = "0";
			if(PlayerPrefs.HasKey("did"))
			{
				did = PlayerPrefs.GetString("did");
			}

			WWWForm form = new WWWForm();
			form.AddField("did", did);
			form.AddField("platform", platform);
			form.AddField("version", PlayerPrefs.GetString("VersionNumber", "1.0"));

			form.AddField("name", name);
			form.AddField("setting", setting.ToString());
			form.AddField("type", type);
			
				
				WWW www = new WWW("http://metrics.example/drivesim/metrics.php", form);
				yield return www;
				if(www.error != null)
				{
					Debug.Log("www error " + www.error);
				}
				else
				{
					// On success the reply is split on tabs and its first field is kept as the id.
					// This happens only if no id was stored before, so a stored id is never
					// replaced.
					string[] settings = www.text.Split('\t');

					if(!PlayerPrefs.HasKey("did"))
					{
						PlayerPrefs.SetString ("did", settings[0]);
					}
				}
			
		}
		
	}
}
