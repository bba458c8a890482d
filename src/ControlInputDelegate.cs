/// <summary>
/// Parameterless signature returning a bool; implementations receive no input arguments.
/// </summary>
public delegate bool ControlInputDelegate ();
