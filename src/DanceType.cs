/// <summary>
/// Enumerates dance styles; None is the zero default when no style is set.
/// </summary>
public enum DanceType
{
	None,
	Ballet,
	Hiphop,
	Jazz,
	Latin,
	Challenge
}
