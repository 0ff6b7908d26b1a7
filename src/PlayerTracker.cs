/*
 * Records a new-player metric once, on devices with no saved did key.
 */
using UnityEngine;

public class PlayerTracker : MonoBehaviour
{
    void Start()
    {
        if (!PlayerPrefs.HasKey("did"))
        {
            StartCoroutine(StatStoring.SaveMetrics("New Player", 0, (int)StatStoring.MetricType.NEW_PLAYER));
        }
    }
}
