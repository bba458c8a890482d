/*
 * Runs one battle session as a scene singleton. Initialize builds the hero, the stage scheduler,
 * the goal distance and the life count. Play then moves through a countdown, tutorial stops, crazy
 * mode, the boss transition, death and relife, and win or lose. Other components call the public
 * Report methods, and shared flags (_CrazyMode, _FightingBoss, _GameOver, _BattleEventSpeedFactor)
 * decide which branch each report takes. Each phase change pauses or resumes through
 * PauseResumeControl. It then waits either on a WaitHandle.WaitFor condition or on a timed
 * coroutine, and raises the matching event for listeners.
 */
using UnityEngine;
using System.Collections;

public class HB_BattleCenter : MonoBehaviour, IPausable {
	public event BattleEventHandler OnTutorialPointTrigger;
	public event BattleEventHandler OnTutorialPointResume;
	public event BattleEventHandler OnBossTransitionStart;
	public event BattleEventHandler OnBossTransitionComplete;
	public event BattleEventHandler OnBossJustDefected;
	public event BattleEventHandler OnHeroDie;
	public event BattleEventHandler OnGameOver;
	public event BattleEventHandler OnWinGame;
	public event BattleEventHandler OnCountDownStart;
	public event BattleEventHandler OnCountDownComplete;
	public event BattleEventHandler OnFallToPit;
	public event BattleEventHandler OnHeroRelife;
	public event BattleEventHandler OnCrazyTimePreparationStart;
	public event BattleEventHandler OnCrazyTimePreparationComplete;
	public event BattleEventHandler OnCrazyTimeTerminationStart;
	public event BattleEventHandler OnCrazyTimeTerminationComplete;

	private bool _GameOver = false;
	public bool GameOver { get { return _GameOver; } }

	/// <summary>
	/// Set to 0 once the boss is defeated and while a relife is running, and back to 1 only in
	/// HeroRelifeComplete. Other components read it through BattleEventSpeedFactor.
	/// </summary>
	private int _BattleEventSpeedFactor = 1;
	public int BattleEventSpeedFactor { get { return _BattleEventSpeedFactor; } }

	#region							  Tutorial
	private float _LastTutorialTriggerTime;

	/// <summary>
	/// Disables the pause button and the UI camera, pauses, and records the trigger time. It then
	/// waits until JumpInputAfterAvailableTime returns true before TutorialPointResume undoes each
	/// of these steps.
	/// </summary>
	public void ReportTriggerTutorial() {
		HB_Battle_UI.Instance.SetPauseButtonEnable (false);
		HB_Battle_UI.Instance.GetComponentInChildren<Camera>().enabled = false;
		PauseResumeControl.Instance.Pause ();

		_LastTutorialTriggerTime = Time.time;

		if (OnTutorialPointTrigger != null) { OnTutorialPointTrigger(); }

		WaitHandle.WaitFor(JumpInputAfterAvailableTime, TutorialPointResume);
	}

	/// <summary>
	/// A jump counts only once MinTutorialWaitTime has passed since the trigger. For example, with
	/// a trigger at 10.0 and a wait of 1.5, a jump at 11.0 is not enough on its own, while a jump
	/// at 11.6 resumes play.
	/// </summary>
	private bool JumpInputAfterAvailableTime() {

		bool inputed = ControlInputManager.Instance.CheckJumpInputInTutorial ();
		bool timePassedAvailable = Time.time >= _LastTutorialTriggerTime + HB_GameConfig.Instance.MinTutorialWaitTime;
		
		return inputed && timePassedAvailable;
	}

	private void TutorialPointResume() {
		HB_Battle_UI.Instance.GetComponentInChildren<Camera>().enabled = true;
		HB_Battle_UI.Instance.SetPauseButtonEnable (true);
		PauseResumeControl.Instance.Resume ();
		if (OnTutorialPointResume != null) { OnTutorialPointResume(); }
	}
	#endregion

	#region						  Boss
	private bool _FightingBoss = false;
	public bool FightingBoss { get { return _FightingBoss; } }

	private float _BossStartTime;
	public GameObject Runtime_Boss;
	private bool _BossDieAnimComplete = false;
	private bool _BossDefectedReported = false;

	public void ReportPortalCloseEnough() {
		HB_HeroFollower.Instance.StopFollowHero ();
	}

	/// <summary>
	/// In crazy mode a portal jump does not finish the stage. It only sets the flag that
	/// CheckCrazyModeComplete reads to end crazy mode early.
	/// </summary>
	public void ReportJumpToPortal() {
		if (!_CrazyMode) {
			Determine_Boss_Or_WinGame();
		} else if (_CrazyMode) {
			_JustJumpToPortalInCrazyMode = true;
		}
	}

	/// <summary>
	/// On a boss stage the first portal jump starts the boss fight. Once _FightingBoss is true, the
	/// next portal jump wins the game instead.
	/// </summary>
	private void Determine_Boss_Or_WinGame() {
		if (HB_CurrentSession.Instance.IsBossStage && !_FightingBoss) {
			StartBossStage ();
		} else {
			WinGame ();
		}
	}

	/// <summary>
	/// Pauses play before raising OnWinGame. It leaves _GameOver unchanged.
	/// </summary>
	private void WinGame() {
		PauseResumeControl.Instance.Pause ();
		if (OnWinGame != null) { OnWinGame (); }

	}

	/// <summary>
	/// Builds the boss track at Boss_X/Y_Initial and retargets the goal as TotalTrackLength -
	/// (LeftBound - heroX). For example, a length of 500, a LeftBound of 20 and a heroX of 0 + 5
	/// give 485. It pauses and raises OnBossTransitionStart, and the coroutine finishes the switch
	/// after BossTransitionTime.
	/// </summary>
	private void StartBossStage() {
		int mainstage = HB_CurrentSession.Instance.MainStageSelected;
		float boss_x_initial = HB_GameConfig.Instance.Boss_X_Initial;
		float boss_y_initial = HB_GameConfig.Instance.Boss_Y_Initial;
		float land_z 		 = HB_GameConfig.Instance.Land_Z;
	
		HB_BattleScheduler_Mode4 bossScheduler = HB_StageFactory.Instance.CreateBossScheduler (mainstage);
		bossScheduler.SetupStage (new Vector3(boss_x_initial, boss_y_initial, land_z) , HB_GameConfig.Instance.BossLandBufferSet);

		float heroX 	 = boss_x_initial + HB_GameConfig.Instance.Hero_DX_FromLand;
		float distanceGap = bossScheduler.TotalTrackLength - (bossScheduler.LeftBound - heroX);

		HB_Goal.Instance.SetTarget (distanceGap);

		_CurrentBossScheduler = bossScheduler;
		PauseResumeControl.Instance.Pause();
		if (OnBossTransitionStart != null) { OnBossTransitionStart(); }
		StartCoroutine(BossTransition_Co ());		
	}

	/// <summary>
	/// The regular stage's runtime structures are removed only after the delay, so they stay in
	/// place during the transition.
	/// </summary>
	private IEnumerator BossTransition_Co() {
		yield return new WaitForSeconds(HB_GameConfig.Instance.BossTransitionTime);

		if (_CurrentStageScheduler != null) {
			_CurrentStageScheduler.KillAllRunTimeStructure ();
		}
		
		BossTransitionComplete ();
	}

	/// <summary>
	/// The boss is placed at BossFinal's x and parented to the follower, so it moves with the
	/// follower. _BossStartTime is shifted by pause time in OnResume.
	/// </summary>
	private void BossTransitionComplete() {
		_BossStartTime = Time.time;
		_FightingBoss = true;

		int mainstage = HB_CurrentSession.Instance.MainStageSelected;
		HB_StageFactory.Instance.CreateBossBackground(mainstage);

		float bossFront_X 	= HB_HeroFollower.Instance.BossFinal.position.x;
		float groundPosition = HB_GameConfig.Instance.GroundPosition;
		float hero_Z 		= HB_GameConfig.Instance.Hero_Z_Alive;


		Vector3 position = new Vector3 (bossFront_X, groundPosition, hero_Z);
		Runtime_Boss = HB_BossFactory.Instance.CreateBoss (mainstage, position);
		Runtime_Boss.transform.parent = HB_HeroFollower.Instance.transform;	

		AudioManager am = AudioManager.Instance;
		am.StopMusic();
		am.PlayMusic(am.BattleMusic_Audio,true);

		PauseResumeControl.Instance.Resume();
		if (OnBossTransitionComplete != null) { OnBossTransitionComplete(); }
	}

	public void ReportBossDieAnimComplete() {
		_BossDieAnimComplete = true;
	}

	/// <summary>
	/// The guard makes repeated reports raise OnBossJustDefected once and register a single wait.
	/// WinGame runs only after ReportBossDieAnimComplete sets _BossDieAnimComplete.
	/// </summary>
	public void ReportBossDefected() {
		if (_BossDefectedReported) {
			return;
		}
		_BossDefectedReported = true;

		_BattleEventSpeedFactor = 0;
		if (OnBossJustDefected != null) { OnBossJustDefected(); }

		WaitHandle.WaitFor(() => { return _BossDieAnimComplete; } , WinGame);
	}
	#endregion

	#region						  Game Start Count Down
	/// <summary>
	/// Count used for every countdown except the first, which plays the Ready animation instead.
	/// </summary>
	private int countDown = 3;
	/// <summary>
	/// True until the first CountDownComplete switches to the in-game music. Initialize resets it.
	/// </summary>
	private bool _IsFirstTimeCountTime = true;
	/// <summary>
	/// Computed in EndCrazyMode and applied in OnCrazyModeTerminationComplete after the termination
	/// delay.
	/// </summary>
	[SerializeField] Vector3 _Hero_Position_ForCrazyComplete = Vector3.zero;

	/// <summary>
	/// Raises OnHeroDie and blocks pause button events. It then waits for
	/// ReportCompleteFallToGroundAfterDeath to set the landing flag before choosing between relife
	/// and game over.
	/// </summary>
	public void ReportEmptyShield() {
		if (OnHeroDie != null) { OnHeroDie (); }
		HB_Battle_UI.Instance.Pause_btn.SetBlockButtonEvent(true);

		WaitHandle.WaitFor(() => { return _CompleteFallToGroundAfterDeath; } , Determine_Relife_Or_GameOver);
	}

	/// <summary>
	/// The Ready object's grandparent is detached for the countdown and re-parented under the
	/// follower in CountDownComplete. When the shop item at index 6 is used, the crazy counter
	/// starts at requirement - 1, so one more trampoline starts crazy mode (a requirement of 10
	/// pre-fills 9).
	/// </summary>
	public void StartToCountDown(bool isGameJustStart) {
		HB_HeroFollower.Instance.Ready.transform.parent.parent = null;
		HB_Battle_UI.Instance.SetPauseButtonEnable (false);
		if (OnCountDownStart != null ){ OnCountDownStart(); }

		if (isGameJustStart) {
			HB_HeroFollower.Instance.transform.StopDescendantAnimation();
			HB_HeroFollower.Instance.transform.PauseDescendantAnimation();
			
			HB_HeroFollower.Instance.Ready.StartReadyAnimation(CountDownComplete);

			if (HB_CurrentSession.Instance.ShopItemUsed[6]) {
				CollectCrazyTrampoline(HB_LevelParameterCenter.Instance.AppliedParamter.CrazyTimeRequirement - 1);	
			}
		} else {
			HB_HeroFollower.Instance.CountDownObject.StartCountDown(countDown, CountDownComplete);
		}


	}

	/// <summary>
	/// Resumes the pause that Initialize applies before its countdown. The music switch happens
	/// only on the first completion.
	/// </summary>
	private void CountDownComplete() {
		HB_Battle_UI.Instance.SetPauseButtonEnable (true);
		PauseResumeControl.Instance.Resume();

		if (_IsFirstTimeCountTime) {
			AudioManager am = AudioManager.Instance;
			am.SetBlockEffect(false);
			am.StopMusic();
			am.PlayMusic(am.InGameMusic_Audio,true);
			_IsFirstTimeCountTime = false;
		}

		HB_HeroFollower.Instance.Ready.transform.parent.parent = HB_HeroFollower.Instance.transform;
		if (OnCountDownComplete != null) { OnCountDownComplete(); }
	}

	#endregion

	#region						Fall to the ground
	[SerializeField] protected HB_Gap _PreviousGapWhenFallToPit;
	public HB_Gap PreviousGapWhenFallToPit { get { return _PreviousGapWhenFallToPit; } }

	[SerializeField] private bool _FatalDetected = false;
	public bool FatalDetected { get { return _FatalDetected; } }

	[SerializeField] private bool _HasAnotherLife;

	private bool _AlreadyRelife;
	private float _RelifePositionX;
	private HB_Land _RelifeLand;
	private bool _RelifeComplete = false;
	private bool _CompleteFallToGroundAfterDeath = false;
	private GameObject _DeadHero;
	
	/// <summary>
	/// A pit fall goes straight to game over without the relife check. That branch runs once and
	/// only while OnGameOver has at least one subscriber.
	/// </summary>
	public void ReportFallToPitRegion(HB_Gap _FromGap) {
		_FatalDetected = true;
		_PreviousGapWhenFallToPit = _FromGap;
		HB_Battle_UI.Instance.Pause_btn.SetBlockButtonEvent (true);

		if (OnFallToPit != null) { OnFallToPit(); }

		if (OnGameOver != null && !_GameOver) {
			_GameOver = true;
			HB_BattleResult.Instance.LoseGame();
			OnGameOver();
		}
	}

	/// <summary>
	/// Sets the flag that ReportEmptyShield waits on. The stored land decides where a relifed hero
	/// appears.
	/// </summary>
	public void ReportCompleteFallToGroundAfterDeath(float deathPositionX, HB_Land deathLand) {
		_CompleteFallToGroundAfterDeath = true;
		_RelifePositionX = deathPositionX;
		_RelifeLand = deathLand;
	}

	/// <summary>
	/// Clears the landing flag so a later death waits for a fresh report. A relife happens at most
	/// once per battle, and only when the session grants another life. The dead hero is moved 0.1
	/// toward negative z, made kinematic with its velocity zeroed first (only if it was not
	/// kinematic), and has its colliders turned off. Its renderers stay on until
	/// WaitForRelifeComplete_Co hides them after one second.
	/// </summary>
	private void Determine_Relife_Or_GameOver() {
		_CompleteFallToGroundAfterDeath = false;
		ControlInputManager.Instance.LockControl = true;
		if (_HasAnotherLife && !_AlreadyRelife) {
			_AlreadyRelife = true;
			_DeadHero = HB_HeroFollower.Instance.HeroLocation.gameObject;

			_DeadHero.transform.Shift_Z(-0.1f);
			if (_DeadHero.rigidbody) {
				if (!_DeadHero.rigidbody.isKinematic) {
					_DeadHero.rigidbody.velocity = Vector3.zero;
				}
				_DeadHero.rigidbody.isKinematic = true;
			}
			


			_DeadHero.collider.isTrigger = true;
			_DeadHero.transform.SetDescendantCollider(false);

			_DeadHero.transform.StopDescendantAnimation();
			_DeadHero.transform.SetDescendantRenderer(true);

			// The new hero is built from the account's TeamMember value at the death land's x,
			// unlike the initial hero, which uses UsingBouncer.
			int teamHero 		= (int)HB_UserAccount.Instance.data.TeamMember.Value;
			float newHero_X 	= _RelifeLand.transform.position.x;
			float newHero_Y 	= HB_GameConfig.Instance.Land_Y_Initial + HB_GameConfig.Instance.Hero_DY_;
			float newHero_Z 	= HB_GameConfig.Instance.Hero_Z_Alive;

			GameObject newHero 	= HB_HeroFactory.Instance.CreateHero
				(teamHero, new Vector3(newHero_X, newHero_Y, newHero_Z ) , false, true);
			newHero.name = "New Hero";
			// Stays 0 until HeroRelifeComplete runs after _RelifeComplete turns true.
			_BattleEventSpeedFactor = 0;
			newHero.transform.GetComponentFromTree<Renderer>().enabled = true;
			WaitHandle.WaitFor(() => { return _RelifeComplete; } , HeroRelifeComplete);

			StartCoroutine(WaitForRelifeComplete_Co());

		} else if (OnGameOver != null && !_GameOver ) {
			_GameOver = true;
			HB_BattleResult.Instance.LoseGame();
			OnGameOver();
		}
	}

	private IEnumerator WaitForRelifeComplete_Co() {
		yield return new WaitForSeconds(1f);
		_DeadHero.transform.SetDescendantRenderer(false);
		_RelifeComplete = true;
	}

	/// <summary>
	/// Restores the speed factor, control and the pause button, then stops and hides the dead hero
	/// again.
	/// </summary>
	private void HeroRelifeComplete() {
		if (OnHeroRelife != null) { OnHeroRelife(); }
		HB_BattleResult.Instance.HeroRelife();
		_BattleEventSpeedFactor = 1;
		ControlInputManager.Instance.LockControl = false;
		HB_Battle_UI.Instance.Pause_btn.SetBlockButtonEvent(false);
		_DeadHero.transform.StopDescendantAnimation();
		_DeadHero.transform.SetDescendantRenderer(false);
		_DeadHero.transform.SetDescendantCollider(false);
	}	
	#endregion

	#region						  Crazy Time
	private int _CurrentCrazyTrampoline = 0;
	[SerializeField] private HB_LandStructure _LatestLandStructure;

	[SerializeField] HB_BattleScheduler_Mode4 _CurrentCrazyScheduler;
	private bool _CrazyMode = false;
	public bool CrazyMode { get { return _CrazyMode; } }

	private bool _JustJumpToPortalInCrazyMode = false;

	private float _CrazyModeStartTime; 

	/// <summary>
	/// For example, with a requirement of 5, holding 3 and collecting 2 reaches 5. The bar shows
	/// 5/5, the counter resets to 0 and crazy mode starts.
	/// </summary>
	public void CollectCrazyTrampoline(int amount) {
		_CurrentCrazyTrampoline += amount;

		HB_Battle_UI.Instance.SetCrazyBar (_CurrentCrazyTrampoline, 
											HB_LevelParameterCenter.Instance.AppliedParamter.CrazyTimeRequirement);
		if (_CurrentCrazyTrampoline >= HB_LevelParameterCenter.Instance.AppliedParamter.CrazyTimeRequirement) {
			HB_Battle_UI.Instance.SetCrazyBar (_CurrentCrazyTrampoline, 
												HB_LevelParameterCenter.Instance.AppliedParamter.CrazyTimeRequirement);
			_CurrentCrazyTrampoline = 0;
			StartCrazyMode();
		}
	}
	
	/// <summary>
	/// Tracks the container of the land just reached. Except for the first land, it activates the
	/// next structure if it is inactive and passes an active previous structure to DestroyDelay
	/// with 2f.
	/// </summary>
	public void ReportLatestLand(HB_Land land) {
		_LatestLandStructure = land._Container;
		if (land.IsFirstLand) {
			return;
		}

		if (_LatestLandStructure._NextLandStructure != null && 
			!_LatestLandStructure._NextLandStructure.gameObject.activeInHierarchy) {
			_LatestLandStructure._NextLandStructure.gameObject.SetActive(true);
		}

		if (_LatestLandStructure._PreviousLandStructure != null && 
			_LatestLandStructure._PreviousLandStructure.gameObject.activeInHierarchy) {
			this.DestroyDelay(_LatestLandStructure._PreviousLandStructure.gameObject, 2f);
		}
	}
	
	/// <summary>
	/// Removes any earlier crazy scheduler's structures, then builds a new crazy track at
	/// Crazy_X/Y_Initial. It hides the dead hero's renderers if a relife left one, pauses, and
	/// finishes preparation after CrazyLigthDuration.
	/// </summary>
	private void StartCrazyMode() {
		if (_CurrentCrazyScheduler != null) {
			_CurrentCrazyScheduler.KillAllRunTimeStructure();
		}

		int mainstage = HB_CurrentSession.Instance.MainStageSelected;
		HB_BattleScheduler_Mode4 crazyScheduler = HB_StageFactory.Instance.CreateCrazyTimeScheduler(mainstage);
		float crazy_X_Initial = HB_GameConfig.Instance.Crazy_X_Initial;
		float crazy_Y_Initial = HB_GameConfig.Instance.Crazy_Y_Initial;
		float land_z = HB_GameConfig.Instance.Land_Z;
		crazyScheduler.SetupStage (new Vector3 (crazy_X_Initial, crazy_Y_Initial, land_z) , 
		                           HB_GameConfig.Instance.CrazyLandBufferSet);

		_CurrentCrazyScheduler = crazyScheduler;

		if (_DeadHero != null) {
			_DeadHero.transform.SetDescendantRenderer(false);
		}

		PauseResumeControl.Instance.Pause ();
		if (OnCrazyTimePreparationStart != null) { OnCrazyTimePreparationStart(); }
		StartCoroutine(CrazyPreparation_Co ());
		
	}
	
	private IEnumerator CrazyPreparation_Co() {
		yield return new WaitForSeconds(HB_GameConfig.Instance.CrazyLigthDuration);

		OnCrazyModePreparationComplete ();
	} 
	
	/// <summary>
	/// The crazy timer starts here, after preparation, not at StartCrazyMode. EndCrazyMode runs
	/// once CheckCrazyModeComplete returns true.
	/// </summary>
	private void OnCrazyModePreparationComplete() {
		_CrazyModeStartTime = Time.time;
		_CrazyMode = true;
		HB_StageFactory.Instance.CreateCrazyBackground();
		AudioManager am = AudioManager.Instance;
		am.StopMusic();
		am.PlayMusic(am.CrazyTime_Audio,true);

		PauseResumeControl.Instance.Resume ();
		if (OnCrazyTimePreparationComplete != null) { OnCrazyTimePreparationComplete(); }
		WaitHandle.WaitFor(CheckCrazyModeComplete , EndCrazyMode);
	}
	
	/// <summary>
	/// Returns false while paused, and OnResume shifts the start time by the pause. For example, a
	/// start at 20 with Crazy_Time 8 and a 3 second pause moves the start to 23, so the mode ends
	/// after 31.
	/// </summary>
	private bool CheckCrazyModeComplete() {
		if (PauseResumeControl.Instance.Paused) {
			return false;
		}

		bool timeFlow            = Time.time > _CrazyModeStartTime + HB_LevelParameterCenter.Instance.AppliedParamter.Crazy_Time;
		bool jumpInCrazyModeFlag = _JustJumpToPortalInCrazyMode;
		return timeFlow || jumpInCrazyModeFlag;
	}
	
	/// <summary>
	/// Puts a fresh first land from the regular stage scheduler into _LatestLandStructure's place
	/// in the chain, in front of its next structure. The current container is reset and
	/// deactivated. The hero's return point sits above the new land, raised by
	/// Hero_CrazyRevertHeight.
	/// </summary>
	private void EndCrazyMode() {
		_JustJumpToPortalInCrazyMode = false;
		_CurrentCrazyScheduler.KillAllRunTimeStructure ();
		Debug.Log ("Current : " + _LatestLandStructure);
		Debug.Log ("Next : " + _LatestLandStructure._NextLandStructure.name);

		HB_LandStructure attatchToRevertCrazy = _CurrentStageScheduler.AttachFirstLandBefore (_LatestLandStructure._NextLandStructure);

 		HB_LandStructure deadContainer = _LatestLandStructure;
		
		_LatestLandStructure.ResetContainingLands ();
		if (deadContainer != null) { deadContainer.gameObject.SetActive(false); }

		attatchToRevertCrazy.gameObject.SetActive (true);
		attatchToRevertCrazy._NextLandStructure = 
									_LatestLandStructure._NextLandStructure;

		_LatestLandStructure._NextLandStructure._PreviousLandStructure 
			= attatchToRevertCrazy;

		SpanInfo deadSpan  = 	_LatestLandStructure.GetComponent<SpanInfo>();

		float hero_X 	= attatchToRevertCrazy.transform.position.x;
		float hero_Y 	= HB_GameConfig.Instance.Land_Y_Initial 
			+ HB_GameConfig.Instance.Hero_DY_  + HB_GameConfig.Instance.Hero_CrazyRevertHeight;
		float hero_Z 	= HB_GameConfig.Instance.Hero_Z_Alive;

		_Hero_Position_ForCrazyComplete 
						= new Vector3(hero_X , hero_Y , hero_Z);

		PauseResumeControl.Instance.Pause ();
		if (OnCrazyTimeTerminationStart != null) { OnCrazyTimeTerminationStart(); }
		StartCoroutine(CrazyTermination_Co ());
	}

	/// <summary>
	/// Uses the same delay as the preparation phase.
	/// </summary>
	private IEnumerator CrazyTermination_Co() {
		yield return new WaitForSeconds(HB_GameConfig.Instance.CrazyLigthDuration);

		OnCrazyModeTerminationComplete ();
	} 
	
	/// <summary>
	/// The hero is moved to the stored point only now, after the termination delay. The crazy bar
	/// is reset to 0 and the in-game music resumes.
	/// </summary>
	private void OnCrazyModeTerminationComplete() {
		_CrazyMode = false;
		HB_HeroFollower.Instance.SetHeroLocation(_Hero_Position_ForCrazyComplete);
		HB_Battle_UI.Instance.SetCrazyBar (0, 
		                                   HB_LevelParameterCenter.Instance.AppliedParamter.CrazyTimeRequirement);

		AudioManager am = AudioManager.Instance;
		am.StopMusic();
		am.PlayMusic(am.InGameMusic_Audio,true);

		PauseResumeControl.Instance.Resume ();
		if (OnCrazyTimeTerminationComplete != null) { OnCrazyTimeTerminationComplete(); }

	}
#endregion


	#region						  Regular Initial
	/// <summary>
	/// The hero is created at landX_Initial, while the follower and the goal use hero_X =
	/// landX_Initial + Hero_DX_FromLand. For example, a length of 300, a LeftBound of 10 and a
	/// hero_X of 4 give a target of 294. Level parameters must be applied before StartToCountDown,
	/// because its shop item pre-fill reads CrazyTimeRequirement. The pause comes before the
	/// countdown because CountDownComplete resumes it.
	/// </summary>
	private void Initialize() {
		HB_BattleResult.Instance.CurrentStage = HB_CurrentSession.Instance.StageSelected;
		ControlInputManager.Instance.LockControl = false;
		HB_BattleResult.Instance.ResetResult ();

		_IsFirstTimeCountTime = true;
		_GameOver = false;

		float landX_Initial = HB_GameConfig.Instance.Land_X_Initial;
		float landY_Initial = HB_GameConfig.Instance.Land_Y_Initial;
		float land_z 		= HB_GameConfig.Instance.Land_Z;

		int usingBouncer 		= (int)HB_UserAccount.Instance.data.UsingBouncer;

		float hero_X 		= landX_Initial + HB_GameConfig.Instance.Hero_DX_FromLand;
		float hero_Y 		= landY_Initial + HB_GameConfig.Instance.Hero_DY_;
		float hero_Z 		= HB_GameConfig.Instance.Hero_Z_Alive;

		Vector3 heroInitalPos = new Vector3 (landX_Initial, hero_Y, hero_Z); 
		GameObject hero = HB_HeroFactory.Instance.CreateHero (usingBouncer, heroInitalPos, false, false);

		HB_HeroFollower heroFollower = HB_HeroFollower.Instance;
		HB_HeroFollower.Instance.SetStartingPoint (hero_X);

		int mainstage = HB_CurrentSession.Instance.MainStageSelected;
		int substage  = HB_CurrentSession.Instance.SubStageSelected;
		
		if (HB_CurrentSession.Instance.IsTutorialStage) {
			ControlInputManager.Instance.LockControl = true;
		}
		HB_BattleScheduler_Mode4 scheduler = HB_StageFactory.Instance.CreateStageScheduler (mainstage, substage);
		scheduler.SetupStage (new Vector3(landX_Initial, landY_Initial, land_z) , HB_GameConfig.Instance.StageLandBufferSet);
		_CurrentStageScheduler = scheduler;

		GameObject background = HB_StageFactory.Instance.CreateStageBackground (mainstage);
		
		// Goal settings
		float distanceGap = scheduler.TotalTrackLength - (scheduler.LeftBound - hero_X);

		HB_Goal.Instance.SetTarget (distanceGap);

		//lv parameter settings
		HB_LevelParameterCenter.Instance.AppliedValueFromCurrentSession();
		int shieldParameter = HB_LevelParameterCenter.Instance.AppliedParamter.Shield;
                		
		HB_BattleResult.Instance.SetMaxLife(shieldParameter);
		HB_BattleResult.Instance.SetCurrentLife(shieldParameter);
		_HasAnotherLife = HB_CurrentSession.Instance.HasAnotherLife;

		PauseResumeControl.Instance.Pause ();
		StartToCountDown (true);
		RegPausableEvent ();

	}
	#endregion
	#region						 Monobehaviour

	private void _Awake() {
		
	}
	
	private void _Start() {
		Initialize ();
	}
	
	/// <summary>
	/// Settles the singleton in Awake so Instance is set before any Start runs.
	/// </summary>
	private void Awake() {
		InitializeSingleton();		
		_Awake();
	}


	/// <summary>
	/// _Started makes the one-time setup, including Initialize, run only once.
	/// </summary>
	private void Start() {
		if (!_Started) {
			if (_KeepOnLoad) {
				DontDestroyOnLoad(gameObject);
			}

			_Start();
			_Started = true;
		}
	}

	[SerializeField] private bool _KeepOnLoad;
	[SerializeField] private bool _ReplacePrevious;
	[SerializeField] private bool _Started;
	#endregion

	#region						   Singleton
	private static HB_BattleCenter _Instance;

	/// <summary>
	/// Returns the cached instance, otherwise one found in the scene, otherwise a new GameObject
	/// carrying this component.
	/// </summary>
	public static HB_BattleCenter Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType(typeof(HB_BattleCenter)) as HB_BattleCenter;
			}

			if (_Instance == null) {
				_Instance = new GameObject(typeof(HB_BattleCenter).Name).AddComponent<HB_BattleCenter>();
			}

			return _Instance;
		}
	}

	/// <summary>
	/// When another instance already exists, _ReplacePrevious decides which one survives: either
	/// the old object is destroyed and this one takes over, or this object is destroyed.
	/// </summary>
	private void InitializeSingleton() {
		if (_Instance == null) { 
			_Instance = this; 
		} else if (_Instance != this) {
			if(_ReplacePrevious) {
				Destroy(_Instance.gameObject);
				_Instance = this;
			} else {
				Destroy(gameObject);
			} 
		}
	}
	#endregion


	#region voidance 
	/// <summary>
	/// Set in Initialize. Its structures are removed after the boss transition, and EndCrazyMode
	/// uses it to attach the land that ends crazy mode.
	/// </summary>
	[SerializeField]
	private HB_BattleScheduler_Mode4 _CurrentStageScheduler;
	[SerializeField]
	private HB_BattleScheduler_Mode4 _CurrentBossScheduler;

	#endregion

	#region IPausable impremention

	/// <summary>
	/// Called once at the end of Initialize, so only pauses from that point on reach OnResume.
	/// </summary>
	public void RegPausableEvent() {
		PauseResumeControl.Instance.OnPause += OnPause;
		PauseResumeControl.Instance.OnResume += OnResume;
	}

	public void OnPause() {

	}
	
	/// <summary>
	/// Moves the crazy and boss start times forward by the paused duration, so their timers count
	/// only unpaused time.
	/// </summary>
	public void OnResume(PauseResumeArgs args) {
		float elapseTime = args.ElapseTime;

		if (CrazyMode) {
			_CrazyModeStartTime +=  elapseTime;
		}
		
		if (_FightingBoss) {
			_BossStartTime	  += elapseTime;
		}
	}

	#endregion
}
