/*
 * Stops and restarts the animations and particle effects of every object under this transform.
 * Pause and game over both stop them and resume restarts them, through events subscribed in Start.
 */
using UnityEngine;

public class HB_BackgroundControl : MonoBehaviour
	,IPausable
{

	// Use this for initialization
	void Start () {
		RegPausableEvent();
		
		// Game over reuses the pause path, so a resume event that arrives afterwards would restart
		// these animations.
		HB_BattleCenter.Instance.OnGameOver += StopAllAnimation;
	}
	
	private void StopAllAnimation()
	{
		transform.StopDescendantAnimation();
		transform.PauseDescendantParticle();
	}
	
	private void ContinueAllAnimation()
	{
		transform.ResumeDescendantAnimation();
		transform.PlayDescendantParticle();
	}
	
	#region Pausable 
	public void RegPausableEvent()
	{
		PauseResumeControl.Instance.OnPause += OnPause;	
		PauseResumeControl.Instance.OnResume += OnResume;
	}
	
	public void OnPause ()
	{
		StopAllAnimation();
	}
	
	public void OnResume (PauseResumeArgs args)
	{
		ContinueAllAnimation();
		float pauseTime = args.ElapseTime; 
	}
	#endregion
}
