namespace AnimationOrTween
{
// What to do if the tweening object is disabled prior to activating it.
public enum EnableCondition
{
	DoNothing = 0,	// Don't do anything
	/// <summary>
	/// This member takes the value 1, following DoNothing.
	/// </summary>
	EnableThenPlay,	// Enable the game object, then play the animation
}
}
