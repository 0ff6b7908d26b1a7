/*
 * On DoWork, logs ToSetThemAs, then sets every listed object and its children active or inactive
 * to match it.
 */
using UnityEngine;

public class OnClickDisableOrEnableObjects : NGUIButton
{
    public GameObject[] ObjectsToSet;
    public bool        ToSetThemAs = false;

    public override void DoWork()
    {
        Debug.Log(ToSetThemAs);
        foreach(GameObject g in ObjectsToSet)
        {
           g.SetActiveRecursively(ToSetThemAs);
        }
    }
}
