/// <summary>
/// Resume notification signature receiving the PauseResumeArgs for that resume.
/// </summary>
public delegate void ResumeEventHandler (PauseResumeArgs args);
