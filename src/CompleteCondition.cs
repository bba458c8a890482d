/// <summary>
/// Parameterless predicate whose true result signals that a completion condition holds.
/// </summary>
public delegate bool CompleteCondition ();
