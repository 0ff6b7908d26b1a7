/*
 * When no HelpSeen preference exists, Start runs the colour tween, whitens the child sprite and
 * disables the UIButton; DoWork saves the key and undoes the tween and button changes.
 */
using UnityEngine;

public class MainMenuHelpButton : NGUIButton 
{
	private TweenColor tween;
	private UIButton		button;
	void Start()
	{
		tween = gameObject.GetComponent<TweenColor>();
		button = gameObject.GetComponent<UIButton>();
		if (!PlayerPrefs.HasKey("HelpSeen"))
		{
			tween.enabled = true;
			GetComponentInChildren<UISprite>().color = Color.white;
			button.enabled = false;
		}			
	}
	
	public override void DoWork()
	{
		PlayerPrefs.SetString("HelpSeen", string.Empty);
		tween.enabled = false;
		GetComponentInChildren<UISprite>().color = Color.white;
		button.enabled = true;
	}
}
