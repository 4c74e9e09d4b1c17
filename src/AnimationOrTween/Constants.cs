namespace AnimationOrTween
{
	/// <summary>
	/// Decides what happens to a disabled object before a tween plays.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,

		/// <summary>
		/// Activate the object, then play the tween.
		/// </summary>
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Determines what happens to the object after it's done playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Do not disable objects. This is the default action.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the object when the tween finishes playing, but only if it was played forward.
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Disable the object after the tween finishes playing, but only if it was played in reverse
		/// </summary>

	    DisableAfterReverse = -1,
	}

	/// <summary>
	/// When tweening an animation, specify which direction it should be tweened in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values are signed so that Forward and Reverse can act as a multiplier on playback
		/// direction, with 0 meaning switch to the opposite direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Input events that can start a tween; the True and False variants fire only on that state.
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
