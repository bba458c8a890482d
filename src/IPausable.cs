/// <summary>
/// Pause hooks: OnPause takes nothing, OnResume receives PauseResumeArgs.
/// </summary>
public interface IPausable
{
	void OnPause();
	void OnResume(PauseResumeArgs args);
}
