namespace AnimationOrTween
{
	/// <summary>
	/// Conditions that must be met in order for the animation to start playing when the trigger happens.
	/// DoNothing = don't enable the object. Assume it's already active.
	/// EnableThenPlay = enable the game object, then start playing the animation.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Serialized by value, so renumbering changes what saved components use.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
