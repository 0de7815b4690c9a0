namespace AnimationOrTween
{
	/// <summary>
	/// Conditions that must be met in order for the game object to get disabled after the animation finishes.
	/// DoNotDisable = do not disable ever.
	/// DisableAfterForward = disables the game object after the 'forward' animation plays (the one that happens when the tween is triggered).
	/// DisableAfterReverse = disables the game object after the 'reverse' animation plays (the one that happens when the tween is triggered in the reverse direction).
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// DisableAfterReverse and DisableAfterForward equal Direction.Reverse (-1) and
		/// Direction.Forward (1). Keep these numbers aligned.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
