using UnityEngine;

/// <summary>
/// Base of the menu buttons: NGUI's OnClick message runs DoWork, which the buttons override.
/// </summary>
public class NGUIButton : MonoBehaviour
{
	void OnClick()
	{
		DoWork();
	}

	public virtual void DoWork()
	{
	}
}
