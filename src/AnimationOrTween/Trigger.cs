namespace AnimationOrTween
{
	/// <summary>
	/// Used for playing tweening.
	/// </summary>

	public enum Trigger
	{
		OnClick,		// On mouse up, if the mouse is still hovering over the collider
		OnHover,		// On mouse hover, true on enter, false on exit
		OnPress,		// On mouse down / finger touch, true on press, false on release
		OnHoverTrue,	// On mouse hover, but only if the state is 'true'
		OnHoverFalse,	// On mouse hover, but only if the state is 'false'
		OnPressTrue,	// On mouse/finger down, but only if the state is 'true'
		OnPressFalse,	// On mouse/finger up, but only if the state is 'false'
		OnActivate,		// Called from UIButtonActivate, uses its 'state' variable to decide what direction to play
		/// <summary>
		/// Same as OnActivate, limited to the true state.
		/// </summary>
		OnActivateTrue, 
		/// <summary>
		/// Same as OnActivate, limited to the false state.
		/// </summary>
		OnActivateFalse,
		OnDoubleClick,	// On double-click
		OnSelect,		// On highlight using a keyboard or controller
		/// <summary>
		/// Fires on selection only when the state is true.
		/// </summary>
		OnSelectTrue,
		/// <summary>
		/// Fires on selection only when the state is false.
		/// </summary>
		OnSelectFalse,
	}
}
