/*
 * Keeps the scoring state of one battle run: shield lives, collected silver and gold coins, nuts
 * and eggs, and defeat points. It also holds the score, level, stage and unlock values that other
 * scripts set. The Add, Set and ReduceShield methods change counters and push new values to
 * HB_Battle_UI. TotalCoinCollected and TotalModifiedPointsGet weigh those counters using the
 * applied HB_LevelParameter. It is a singleton reached through Instance, and _Awake forces
 * _KeepOnLoad on, so the surviving object is kept across scene loads until a load of scene index 5
 * destroys it.
 */
using UnityEngine;


public class HB_BattleResult : MonoBehaviour 
{
    private static HB_BattleResult _Instance;

    [SerializeField]
    private bool _Losed;
	
    // life related variables
	[SerializeField]
	private int _CurrentLife = 2;
	[SerializeField]
	private int _MaxLife = 2;
	
	public bool Losed
	{
		get{return _Losed;}
	}
	
	public int CurrentLife
	{
		get{return _CurrentLife;}
	}
	public int MaxLife
	{
		get{return _MaxLife;}
	}
	
	// item related variables
	[SerializeField]
	private int _SilverCoinCollected;
	[SerializeField]
	private int _GoldCoinCollected;
	[SerializeField]
	private int _NutCollected;
	[SerializeField]
	private int _EggsCollected;
	
	public int SilverCoinCollected
	{
		get{return _SilverCoinCollected;}
	}
	
	public int GoldCoinCollected
	{
		get{return _GoldCoinCollected;}
	}
	
	public int TotalCoinCollected
	{
		get 
		{
			// Each gold coin counts as Golden_Coin_Value silver coins. For example, 3 silver and 2
			// gold with a value of 5 give 3 + 10 = 13.
			return _SilverCoinCollected + 
				_GoldCoinCollected * HB_LevelParameterCenter.Instance.AppliedParamter.Golden_Coin_Value ;
		}
	}
	
	public int CurrentNutsCollected
	{
		get{return _NutCollected;}
	}
	
	private int CurrentEggsCollected
	{
		get { return _EggsCollected;}
	}
	
	// point related variables
	[SerializeField]
	private int _CurrentDefectPointsGet;
	
	public int CurrentDefectPointsGet
	{
		get{return _CurrentDefectPointsGet;}
	}
	
	[ContextMenu("TotalModifiedPointsGet")]
	public int TotalModifiedPointsGet()
	{
		HB_LevelParameter param = HB_LevelParameterCenter.Instance.AppliedParamter;
		
		float RawNutPoints = this.CurrentNutsCollected * 
			param.Brown_Nut_Points * param.Nut_Rate;
		
		float RawCoinPoints = this.TotalCoinCollected * 
			param.Silver_Coin_Points * param.Coin_Rate;
		
		float RawEggsPoints = this.CurrentEggsCollected * 
			param.Flashy_Egg_Points * param.Egg_Rate;
		
		float RawPoints = (	this.CurrentDefectPointsGet + 
							RawNutPoints + 
							RawCoinPoints +
							RawEggsPoints) ;
		
		int ModifiedPoints = (int)(RawPoints * param.Point_Rate);
		
		return (ModifiedPoints);
	}
	
	[SerializeField]
	private int _CurrentScore;
	[SerializeField]
	private int _PreviousBestScore;
	[SerializeField]
	private int _OldPlayerLevel;
	[SerializeField]
	private int _NewPlayerLevel;
	[SerializeField]
	private Stage _CurrentStage;
	private int _EggEarn;
	
	[SerializeField]
	private Bouncer? _BouncerToUnlock;
	[SerializeField]
	private int _SceneToGoAfterComplete;
	
	public int CurrentScore
	{
	    get{return _CurrentScore;}
	    set{_CurrentScore = value;}
	}
	
	public int PreviousBestScore
	{
	    get{return _PreviousBestScore;}
	    set{_PreviousBestScore = value;}
	}
	
	public int OldPlayerLevel
	{
	    get {return _OldPlayerLevel;}
	    set {_OldPlayerLevel = value;}
	}
	
	public int NewPlayerLevel
	{
	    get {return _NewPlayerLevel;}
	    set {_NewPlayerLevel = value;}
	}
	
	public Stage CurrentStage
	{
	    get {return _CurrentStage;}
	    set {_CurrentStage = value;}
	}
	
	public int EggEarn
	{
	    get {return _EggEarn;}
	    set {_EggEarn = value;}
	}
	
	public Bouncer? BouncerToUnlock
	{
	    get {return _BouncerToUnlock;}
	    set {_BouncerToUnlock = value;}
	}
	
	public int SceneToGoAfterComplete
	{
	    get {return _SceneToGoAfterComplete;}
	    set {_SceneToGoAfterComplete = value;}
	}
    
    //--------------------------------
    // public APIs
    // for stage controller
    //--------------------------------
    public void HeroRelife()
    {
        // Current and maximum lives both restart at the level's Shield value, so the shield shows
        // as full.
        _CurrentLife = HB_LevelParameterCenter.Instance.AppliedParamter.Shield;
        _MaxLife = HB_LevelParameterCenter.Instance.AppliedParamter.Shield;
		HB_Battle_UI.Instance.SetShield(_CurrentLife, _MaxLife);
    }
	
	public void LoseGame()
	{
		_Losed = true;
	}
	
	public void AddSilverCoinCollected(int CoinsAmount)
	{
		_SilverCoinCollected +=  CoinsAmount;
		HB_Battle_UI.Instance.SetCoin(this.TotalCoinCollected);
	}
	
	public void AddGoldCoinCollected(int CoinsAmount)
	{
		_GoldCoinCollected +=  CoinsAmount;
		HB_Battle_UI.Instance.SetCoin(this.TotalCoinCollected);
	}
	
	public void AddNutCollected(int NutsAmount)
	{
		_NutCollected +=  NutsAmount;
				
		HB_Battle_UI.Instance.SetNut(this.CurrentNutsCollected);
	}
	
	public void AddEggCollected(int EggsAmount)
	{
		_EggsCollected +=  EggsAmount;
		
	}
    
    public void AddPoint(int PointAmount)
    {
        _CurrentDefectPointsGet += PointAmount;
    }
    
    public void SetMaxLife(int life)
    {
        _MaxLife = life;
        HB_Battle_UI.Instance.SetShield(_CurrentLife, _MaxLife);
    }
    
    public void SetCurrentLife(int life)
    {
        _CurrentLife = life;
        HB_Battle_UI.Instance.SetShield(_CurrentLife, _MaxLife);
    }
    
	public bool ReduceShield ()
	{
		_CurrentLife --;
		HB_Battle_UI.Instance.SetShield(_CurrentLife, _MaxLife);
		// At zero or below, HB_BattleCenter is told the shield is empty and false is returned. The
		// UI was already updated above, so it shows the final count. Every later call also
		// decrements again and reports again.
		if( _CurrentLife <= 0)
		{
		    HB_BattleCenter.Instance.ReportEmptyShield();
			return false;
		}
		else { return true; }
	}
	
	// after loading scene in replay
	public void ResetResult()
	{
		// Clears the flags and counters of a finished run. _CurrentLife, the score and level
		// fields, the stage, the bouncer and the target scene are left unchanged. _MaxLife returns
		// to 2; HeroRelife is what sets both life values from the level parameter.
		_Losed = false;
		
		_SilverCoinCollected = 0;
		_GoldCoinCollected = 0;
		_NutCollected = 0;
		_EggsCollected = 0;
		_CurrentDefectPointsGet = 0;
		
		_MaxLife = 2;
		
		_EggEarn = 0;
	}
	
	//avoid double instance when revert to start
	void OnLevelWasLoaded ( int level ) {
		// Scene index 5 is the one load that ends this object; after any other load it survives
		// through DontDestroyOnLoad.
		if(level == 5)
			Destroy( gameObject );
	}
	// Monobehaviour methods
    //--------------------------------
    [SerializeField] private bool _KeepOnLoad;
    [SerializeField] private bool _ReplacePrevious;
    private void _Awake() 
	{
        // must be declared in _Awake
        _KeepOnLoad = true;
    }

    [SerializeField] private bool _Started;
    private void _Start() {}
	// Monobehaviour methods
    //--------------------------------
    
	//--------------------------------
    // Singleton
    //--------------------------------
	void Awake()
    {
        // The singleton check runs before _Awake, so a duplicate is already queued for destruction
        // when _KeepOnLoad is forced on.
        InitializeSingleton();                
        _Awake();
    }

    void Start()
    {
        if(_Started == false)
        {
            //mark as startd
            if(_KeepOnLoad == true )
            { DontDestroyOnLoad(gameObject); }
            
            _Start();
            _Started = true;
        }
    }
    
    // for user to access instance from other scripts
    public static HB_BattleResult Instance
    {
        get
        {
            //check if the instance has really been initiated
            if (_Instance == null)
            {
                // Instance falls back to the first active HB_BattleResult found in the loaded
                // scenes. If there is none, it creates a new GameObject with this component, so
                // callers get an object even when none was placed in the scene.
                _Instance = FindObjectOfType(typeof(HB_BattleResult)) 
                    as HB_BattleResult;
            }
            
            if (_Instance == null)
            {
                GameObject go = new GameObject(
                    typeof(HB_BattleResult).Name);
                _Instance = go.AddComponent<HB_BattleResult>();
            }
            
            return (_Instance);
        }
    }
    
    
    
    // check the instance to avoid duplication
    private void InitializeSingleton()
    {
        if(_Instance == null)
        {
            _Instance = this;
        }
        else if(_Instance != this)
        {
            
            // With _ReplacePrevious set, the newer object wins and the older one is destroyed.
            // Otherwise the newer object destroys itself and the first instance stays.
            if(_ReplacePrevious == true)
            {
                Destroy(_Instance.gameObject);
                _Instance = this;
            }
            else
            {
            	Destroy(gameObject);
            }
        }
    }
    
    // Singleton
    //--------------------------------
}
