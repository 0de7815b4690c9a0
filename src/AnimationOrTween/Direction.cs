namespace AnimationOrTween
{
	/// <summary>
	/// Animation direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Serialized by value, so changing a number alters saved settings.
		/// </summary>
		Reverse	= -1,
		Toggle	= 0,
		Forward	= 1,
	}
}
