/*
 * On click, deactivates MenuToDisable together with all of its children.
 */
using UnityEngine;

public class NoButton : MonoBehaviour {
	public GameObject MenuToDisable;
	
	void OnClick()
	{
		MenuToDisable.SetActiveRecursively(false);
	}
}
