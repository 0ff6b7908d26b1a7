using UnityEngine;

/// <summary>
/// Base of the score sheets; DoDisplay shows the sheet with its values.
/// </summary>
public abstract class ScoreSheetBase : MonoBehaviour
{
	public abstract void DoDisplay();
}
