namespace AnimationOrTween
{
/// <summary>
/// What direction is the animation supposed to play?
/// </summary>

public enum Direction
{
    /// <summary>
    /// Play the animation backwards.
    /// </summary>
	Reverse = -1,
    /// <summary>
    /// Depending on the situation, play either forwards or backwards.
    /// </summary>
	Toggle = 0,
    /// <summary>
    /// Play the animation forwards.
    /// </summary>
	Forward = 1,
}
}
