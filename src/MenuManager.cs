/*
 * Singleton that toggles the colliders of the listed buttons: a back-button click enables them,
 * and any other menu button click disables them.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour 
{
    public GameObject[] ToDisable;

    private static MenuManager mInstance;

    public static MenuManager Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        if (!mInstance)
        {
            mInstance = this;
        }
    }

    public void ReceiveInput(bool IsBackButton)
    {
        foreach (GameObject button in ToDisable)
        {
            button.GetComponent<BoxCollider>().enabled = IsBackButton;
        }
    }
}
