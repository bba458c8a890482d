/// <summary>
/// Event signature receiving a GoalEventArg and returning nothing.
/// </summary>
public delegate void GoalEventHandler (GoalEventArg arg);
