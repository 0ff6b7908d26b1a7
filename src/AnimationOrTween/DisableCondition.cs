namespace AnimationOrTween
{
// What to do after the tweening has finished
public enum DisableCondition
{
	DisableAfterReverse = -1,	// Disable the object if it was tweening backwards
	/// <summary>
	/// This member takes the value 0, so a field left at its default means no disabling.
	/// </summary>
	DoNotDisable,				// Don't do anything
	DisableAfterForward,		// Disable the object if it was tweening forwards
}
}
