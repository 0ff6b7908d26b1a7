/// <summary>
/// Named ground kinds with explicit values from eight to twelve.
/// </summary>
public enum GroundType
{
	Regular	= 8,
	Snow	= 9,
	Rain	= 10,
	Gravel 	= 11,
	Ice		= 12
}
