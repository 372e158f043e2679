namespace AnimationOrTween
{
	/// <summary>
	/// Animation condition used to play the tween.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// The True and False variants fire on only one state of the matching event.
		/// </summary>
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

	/// <summary>
	/// How will the tween behave on the OnEnable: play forward, or reverse, or continue from where it left off?
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// How will the tween behave when it's disabled: do nothing, reset back to the start, or retain the values?
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction: disable once play ends in that direction. Zero never
		/// disables.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
