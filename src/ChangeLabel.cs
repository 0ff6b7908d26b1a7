using UnityEngine;

/// <summary>
/// Sets the text of the UILabel on this object.
/// </summary>
public class ChangeLabel : MonoBehaviour
{
	public void ChangeText(string text)
	{
		GetComponent<UILabel>().text = text;
	}
}
