namespace AnimationOrTween
{
/// <summary>
/// Type of action to take if the target object is disabled.
/// </summary>

public enum EnableCondition
{
	DoNothing,
	EnableThenPlay,
}
}
