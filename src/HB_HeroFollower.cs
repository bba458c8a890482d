/*
 * Keeps this object at the hero's x plus an offset, at a fixed y and z, in LateUpdate. It reports
 * goal progress each Update while the game is neither paused nor in crazy mode. Start subscribes
 * it once to battle events (tutorial points, crazy time, boss transition, hero death and relife,
 * game over) and to pause events; each handler hides or shows the hero, repositions it, or moves
 * the backgrounds parented to this object. A singleton accessor finds or creates the single
 * instance, and later duplicates destroy themselves in Awake.
 */
using UnityEngine;

public class HB_HeroFollower : MonoBehaviour,IPausable {

	
	#region member variable
	/// <summary>
	/// Tracked transform; StartFollowHeroAtFixedHeight swaps in the runtime hero's transform, and
	/// Update reads it every frame, so it must be set before play.
	/// </summary>
	public Transform HeroLocation;
	public Transform WarningLocation;
	public Transform ScoreCalLocation;
	public Transform ProjectileStartingLocation;
	public Transform CoinFlipLocation;
	public Transform ObstacleActivationLocation;
	public Transform SharkJumpLocation;
	public Transform DestroyLocation;
	public Transform PortalLocation;
	
	public Transform BossStart;
	public Transform BossFinal;
	
	public GameObject _CurrentPiture;
	/// <summary>
	/// Pictures are shown in array order, one per tutorial trigger with no wrap-around, so the
	/// array needs at least as many entries as trigger events.
	/// </summary>
	public GameObject[] TuturialPicture = new GameObject[] {};
	private int _CurrentIndex = 0;
	
	
	
	
	/// <summary>
	/// Reference x for goal progress: Update reports _StartingPoint minus the hero's x, so a start
	/// of 100 and a hero at 40 gives 60.
	/// </summary>
	private float _StartingPoint;
	
	
	/// <summary>
	/// _z comes from config once in Initialize; _y and _dx are set by StartFollowHeroAtFixedHeight
	/// and stay fixed while following.
	/// </summary>
	private float _z;
	private float _y;
	private float _dx;
	
	
	/// <summary>
	/// Set by the game-over subscription and never cleared here, so once set LateUpdate stops
	/// moving the follower for good.
	/// </summary>
	private bool _GameOver;
	
	[SerializeField]
	private bool _FollowingHero = false;
	
	public CountDownBehaviour CountDownObject;
	public ReadyStart Ready;
	
	public GameObject _NormalBackground;
	public GameObject _CrazyBackground;
	public GameObject _BossBackground;
	
	public bool _KeepOnLoad = false;
	/// <summary>
	/// Guards Start so the event subscriptions in Initialize are added only once.
	/// </summary>
	private bool _Initialized = false;
	
	private static HB_HeroFollower _Instance;
	#endregion
	
	
	#region Runtime Control

	/// <summary>
	/// Stores the shown picture so the matching resume event can hide it, which expects resume to
	/// follow a trigger.
	/// </summary>
	private void _OnTutorialPointTrigger()
	{

		_CurrentPiture = TuturialPicture[_CurrentIndex];
		_CurrentIndex++;
		
		_CurrentPiture.gameObject.SetActive(true);
	}
	private void _OnTutorialPointResume()
	{
		_CurrentPiture.SetActive(false);
	}	
	/// <summary>
	/// Runs from Start rather than Awake, so the other singletons it subscribes to are only touched
	/// after every object has woken.
	/// </summary>
	private void Initialize()
	{
		RegCrazyTimeEvent();
		RegBossEvent();
		RegPausableEvent();
		
		_z = HB_GameConfig.Instance.Cam_Z;
		
		HB_BattleCenter.Instance.OnTutorialPointTrigger += _OnTutorialPointTrigger;
		HB_BattleCenter.Instance.OnTutorialPointResume += _OnTutorialPointResume;
		
		HB_BattleCenter.Instance.OnHeroDie += _OnHeroDie;
		HB_BattleCenter.Instance.OnHeroRelife += _OnHeroRelife;
		
		HB_BattleCenter.Instance.OnGameOver += ()=> _GameOver = true;
	}
	
	public void SetStartingPoint(float starting_x)
	{
		_StartingPoint = starting_x;
	}
	public void SetHeroLocation(Vector3 position)
	{
		HeroLocation.position = position;
	}
	/// <summary>
	/// Fixes y at the hero's starting y plus Dy while x keeps tracking the hero; a hero at (10, 2)
	/// with dx 3 and Dy 1 puts the follower at (13, 3, _z). The position is set at once so it is
	/// correct before the first LateUpdate.
	/// </summary>
	public void StartFollowHeroAtFixedHeight(GameObject runtimeHero,float dx, float Dy)
	{
		_FollowingHero = true;
		HeroLocation = runtimeHero.transform;
		
		float heroInitial_x = runtimeHero.transform.position.x;
		float heroInitial_y = runtimeHero.transform.position.y;
		
		_dx = dx;
		_y = heroInitial_y + Dy;

		CountDownObject.transform.position = HeroLocation.position + HB_GameConfig.Instance.CountDownOffSetToHero;
		// Parenting the countdown to the hero makes it travel with the hero at the configured
		// offset.
		CountDownObject.transform.parent = HeroLocation;

		transform.position = new Vector3(HeroLocation.transform.position.x + _dx, _y, _z);
	}
	public void StopFollowHero()
	{
		_FollowingHero = false;
	}
	public void ResumeFollowHero()
	{
		_FollowingHero = true;
	}
	/// <summary>
	/// Places the background at this object's x and y with the visible depth, then parents it so it
	/// moves with the follower.
	/// </summary>
	public void AttachNormalBackground(GameObject normalBackground)
	{
		_NormalBackground = normalBackground;
		Vector3 backgroundPosition = transform.position;
		backgroundPosition.z = HB_GameConfig.Instance.Background_Z_Visible;
		_NormalBackground.transform.position = backgroundPosition;
		_NormalBackground.transform.parent = transform;
		
	}	
	public void AttachCrazyBackground(GameObject crazyBackground)
	{
		_CrazyBackground = crazyBackground;
		Vector3 backgroundPosition = transform.position;
		backgroundPosition.z = HB_GameConfig.Instance.CrazyBackground_Z_Visible;
		_CrazyBackground.transform.position = backgroundPosition;
		_CrazyBackground.transform.parent = transform;
	}
	public void AttachBossBackground(GameObject bossBackground)
	{
		_BossBackground = bossBackground;
		Vector3 backgroundPosition = transform.position;
		backgroundPosition.z = HB_GameConfig.Instance.CrazyBackground_Z_Visible;
		_BossBackground.transform.position = backgroundPosition;
		_BossBackground.transform.parent = transform;
	}	
	/// <summary>
	/// Shows or hides a background only by moving it along local z between the visible and
	/// invisible depths, leaving x and y at zero relative to the follower; the background must
	/// already be attached.
	/// </summary>
	public void TurnNormalBackgroundOnOff(bool onOff)
	{
		float x = 0;
		float y = 0;
		float z = onOff? HB_GameConfig.Instance.Background_Z_Visible : HB_GameConfig.Instance.Background_Z_Invisible;
		_NormalBackground.transform.localPosition = new Vector3(x,y,z);
	}
	/// <summary>
	/// Uses its own visible depth but shares the normal background's invisible depth.
	/// </summary>
	public void TurnCrazyBackgroundOnOff(bool onOff)
	{
		float x = 0;
		float y = 0;
		float z = onOff? HB_GameConfig.Instance.CrazyBackground_Z_Visible : HB_GameConfig.Instance.Background_Z_Invisible;
		_CrazyBackground.transform.localPosition = new Vector3(x,y,z);		
	}
	
	/// <summary>
	/// Spawns the light effect at the follower's position, so it appears where the view currently
	/// is.
	/// </summary>
	private void GenerateCrazyLight()
	{
		GameObject crazy_light_prefab = HB_EffectCollection.Instance.CrzayLight;
	
		GameObject crazy_light = Instantiate(crazy_light_prefab, Instance.transform.position, Quaternion.identity) as GameObject;
		this.DestroyDelay(crazy_light, 4);
		
		crazy_light.transform.position = transform.position;		
	}

	/// <summary>
	/// Only the renderer under WarningLocation is null-checked; the hero's tree must contain a
	/// renderer or this throws.
	/// </summary>
	private void _OnCrazyTimePreperationStart()
	{
		HeroLocation.GetComponentFromTree<Renderer>().enabled = false;
		var bird = WarningLocation.GetComponentFromTree<Renderer>();
		if(bird != null)
		{
			bird.enabled = false;
		}
		GenerateCrazyLight();
	}
	/// <summary>
	/// The hero is placed at the bonus-mode start plus the usual offset from land.
	/// </summary>
	private void _OnCrazyTimePreperationComplete()
	{
		float offSet_X = HB_GameConfig.Instance.Crazy_X_Initial;
		float offSet_Y = HB_GameConfig.Instance.Crazy_Y_Initial;
		
		float heroInitial_x = offSet_X + HB_GameConfig.Instance.Hero_DX_FromLand;
		float heroInitial_y = offSet_Y + HB_GameConfig.Instance.Hero_DY_;
		float heroInitial_z = HB_GameConfig.Instance.Hero_Z_Alive;
		
		Vector3 heroInitialPosition = new Vector3(heroInitial_x, heroInitial_y, heroInitial_z);
		SetHeroLocation(heroInitialPosition);
		
		HeroLocation.GetComponentFromTree<Renderer>().enabled = true;
		// Only the normal background is pushed to its hidden depth here; the crazy background is
		// not moved by this handler.
		Instance.TurnNormalBackgroundOnOff(false);
		
		// Following resumes after the hero has been moved, so the next LateUpdate jumps to the new
		// x.
		ResumeFollowHero();
	}
	/// <summary>
	/// Hides the hero and flashes the light effect, mirroring the start of crazy preparation.
	/// </summary>
	private void _OnCrazyTimeTerminationStart()
	{
		HeroLocation.GetComponentFromTree<Renderer>().enabled = false;
		GenerateCrazyLight();
	}
	private void _OnCrazyTimeTerminationComplete()
	{
		//move out crazy background
		TurnCrazyBackgroundOnOff(false);
		// Restores the normal background and hero visibility after the crazy background is moved
		// away.
		TurnNormalBackgroundOnOff(true);
		HeroLocation.GetComponentFromTree<Renderer>().enabled = true;
	}
	private void RegCrazyTimeEvent()
	{
		HB_BattleCenter.Instance.OnCrazyTimePreparationStart += _OnCrazyTimePreperationStart;
		HB_BattleCenter.Instance.OnCrazyTimePreparationComplete += _OnCrazyTimePreperationComplete;
		HB_BattleCenter.Instance.OnCrazyTimeTerminationStart += _OnCrazyTimeTerminationStart;
		HB_BattleCenter.Instance.OnCrazyTimeTerminationComplete += _OnCrazyTimeTerminationComplete;
	}
	
	
	/// <summary>
	/// Hides the hero and flashes the light effect while the boss transition plays.
	/// </summary>
	public void _OnBossTransitionStart()
	{
		HeroLocation.GetComponentFromTree<Renderer>().enabled = false;
		GenerateCrazyLight();
	}
	
	/// <summary>
	/// Repositions the hero like crazy preparation but with the boss offsets, and also resets
	/// _StartingPoint to the hero's new x so goal progress restarts from zero there. It does not
	/// change any background.
	/// </summary>
	public void _OnBossTransitionComplete()
	{
		float offSet_X = HB_GameConfig.Instance.Boss_X_Initial;
		float offSet_Y = HB_GameConfig.Instance.Boss_Y_Initial;
		
		float heroInitial_x = offSet_X + HB_GameConfig.Instance.Hero_DX_FromLand;
		float heroInitial_y = offSet_Y + HB_GameConfig.Instance.Hero_DY_;
		float heroInitial_z = HB_GameConfig.Instance.Hero_Z_Alive;
		
		Vector3 heroInitialPosition = new Vector3(heroInitial_x, heroInitial_y, heroInitial_z);
		SetHeroLocation(heroInitialPosition);
		
		HeroLocation.GetComponentFromTree<Renderer>().enabled = true;
		SetStartingPoint(heroInitial_x);
		ResumeFollowHero();
	}
	private void RegBossEvent()
	{
		HB_BattleCenter.Instance.OnBossTransitionStart += _OnBossTransitionStart;
		HB_BattleCenter.Instance.OnBossTransitionComplete += _OnBossTransitionComplete;
	}

	/// <summary>
	/// Freezes animation and particles under the normal and boss backgrounds; each is null-checked
	/// because either may never have been attached. The crazy background is not affected.
	/// </summary>
	private void _OnHeroDie()
	{
		if(_NormalBackground != null)
		{	
			_NormalBackground.transform.PauseDescendantAnimation();
			_NormalBackground.transform.PauseDescendantParticle();
		}
		if(_BossBackground != null)
		{
			_BossBackground.transform.PauseDescendantAnimation();
			_BossBackground.transform.PauseDescendantParticle();
		}
	}
	/// <summary>
	/// Reverses _OnHeroDie on the same two backgrounds.
	/// </summary>
	private void _OnHeroRelife()
	{
		if(_NormalBackground != null)
		{
			_NormalBackground.transform.ResumeDescendantAnimation();
			_NormalBackground.transform.PlayDescendantParticle();
		}
		if(_BossBackground != null)
		{
			_BossBackground.transform.ResumeDescendantAnimation();
			_BossBackground.transform.PlayDescendantParticle();
		}		
	}	
	
	
	void Update()
	{
		// While paused or in crazy mode, goal progress is not updated, so distance covered in
		// those phases is not reported.
		if(PauseResumeControl.Instance.Paused || HB_BattleCenter.Instance.CrazyMode)
			return;
		HB_Goal.Instance.UpdateGoalProgress(_StartingPoint - HeroLocation.position.x);
	}

	#endregion
	
	#region Positioning

	/// <summary>
	/// Runs after every Update in the frame, so the hero has already moved when the follower copies
	/// its x; y and z stay fixed.
	/// </summary>
	void LateUpdate() 
	{
		
		if(_GameOver)
			return;
		
		if(_FollowingHero)
		{
			transform.position = new Vector3(HeroLocation.transform.position.x + _dx, _y, _z);
		}

	}
	#endregion
	
	
	
	#region Singleton
	/// <summary>
	/// Falls back to a scene search and then to a new bare object, whose Transform fields are
	/// unassigned.
	/// </summary>
	public static HB_HeroFollower Instance
	{
		get
		{
			if(_Instance == null) 
			{
				_Instance = FindObjectOfType(typeof(HB_HeroFollower)) as  HB_HeroFollower;
			}
			if(_Instance == null)
			{
				_Instance = new GameObject(typeof(HB_HeroFollower).Name).AddComponent<HB_HeroFollower>();
			}
			return _Instance;
		}
	}	
	/// <summary>
	/// The first instance to wake keeps the slot; any later one destroys its own GameObject.
	/// </summary>
	private void InitializeSingleton()
	{
		if(_Instance == null)
			_Instance = this;
		else if(_Instance != this)
			Destroy(gameObject);
	}	
	
	
	
	
	#endregion
	



	#region MonoBehaviour Interface

	void Awake()
	{
		InitializeSingleton();
		//do not initialize anything
	}
	/// <summary>
	/// With _KeepOnLoad set, the object persists across scene loads, and the _Initialized guard
	/// stops it subscribing twice.
	/// </summary>
	void Start()
	{ 
		if(_KeepOnLoad) 
			DontDestroyOnLoad(gameObject);	
		if(!_Initialized)
		{
			Initialize();
			_Initialized = true;	
		}
	}
	#endregion	
	#region IPausable Implementation
	public void RegPausableEvent()
	{
		PauseResumeControl.Instance.OnPause += OnPause;
		PauseResumeControl.Instance.OnResume += OnResume;
	}


	/// <summary>
	/// Freezes animation and particles on everything under the follower, including the attached
	/// backgrounds.
	/// </summary>
	public void OnPause()
	{
		transform.PauseDescendantAnimation();
		transform.PauseDescendantParticle();
	}
	public void OnResume(PauseResumeArgs args)
	{
		float elapse = args.ElapseTime;
		
		transform.PlayDescendantAnimation();
		transform.PlayDescendantParticle();
	}	

	#endregion	
}
