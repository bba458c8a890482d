/// <summary>
/// Parameterless predicate whose bool result serves as a resume condition.
/// </summary>
public delegate bool ResumeCondition ();
