namespace AnimationOrTween
{
	// Enums used by Tween Toggle and Tween Activate components.
	// They're put inside a namespace to keep things clean and avoid potential naming overlap.
	
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	/// <summary>
	/// Names of the events that can start a tween.
	/// </summary>
	public enum Trigger { OnClick, OnHover, OnPress,
		OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate,
		OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse }
	/// <summary>
	/// Direction values match play direction: -1 reverse, 1 forward, 0 for none or toggle.
	/// </summary>
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
