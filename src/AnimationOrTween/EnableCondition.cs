namespace AnimationOrTween
{
	/// <summary>
	/// Used in EventDelegates.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Whether to enable the target before playing.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
