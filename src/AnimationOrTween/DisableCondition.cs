namespace AnimationOrTween
{
	/// <summary>
	/// Used in DisableWhenFinished conditions.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Matches the signs of Direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
