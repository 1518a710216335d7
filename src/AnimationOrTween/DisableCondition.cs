namespace AnimationOrTween
{
/// <summary>
/// Condition that must be present for the animation to be disabled.
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// Sign matches Direction: disable after playing in that direction.
	/// </summary>
	DisableAfterReverse = -1,
	DoNotDisable		=  0,
	DisableAfterForward =  1,
}
}
