namespace AnimationOrTween
{
	/// <summary>
	/// Used for playing tweening.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction; Toggle plays the opposite way.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
