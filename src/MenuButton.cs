/*
 * Forwards a click to MenuManager, passing whether this is the back button.
 */
using UnityEngine;

public class MenuButton : NGUIButton
{
    public bool IsBackButton;

    public override void DoWork()
    {
        MenuManager.Instance().ReceiveInput(IsBackButton);
    }
}
