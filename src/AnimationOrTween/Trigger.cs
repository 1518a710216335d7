namespace AnimationOrTween
{
/// <summary>
/// Trigger determines when is the sound played or the animation animated.
/// Every option has a pair (except for DoubleClick and Select), which means for every Target->Toggle
/// you can have Start->End. The toggle-activated states will only fire if the collider has been clicked,
/// hovered over, or the object selected.
/// </summary>

public enum Trigger
{
	OnClick,
	OnHover,
	OnPress,
	OnHoverTrue,
	OnHoverFalse,
	OnPressTrue,
	OnPressFalse,
	OnActivate,
	OnActivateTrue,
	OnActivateFalse,
	OnDoubleClick,
	OnSelect,
	OnSelectTrue,
	OnSelectFalse,
}
}
