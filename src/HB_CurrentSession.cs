/*
 * Holds the state of the current play: connection flag, session id, whether a heart is spent on
 * the next game, the chosen stage and nine shop-item flags, all in one scene object reached
 * through Instance. Instance finds an existing component or creates one, and Awake's
 * InitializeSingleton keeps the first instance unless _ReplacePrevious lets a newcomer destroy it.
 * The stage choice is stored as a main index and a sub index, which StageSelected packs into a
 * Stage value using HB_GameConfig.C_SubStageCount. OnLevelWasLoaded resets the shop flags on most
 * scene loads.
 */
using UnityEngine;

public class HB_CurrentSession : MonoBehaviour
{
    public string FacebookName = "Player";
    [SerializeField]
    private bool _Connected = false;
    [SerializeField]
    private int _SessionId = 0;
    [SerializeField]
    private bool _NeedToComsumeHeartOnNextGame = true;
    public Texture2D ProfileTexture;
    /// <summary>
    /// Nine flags indexed by shop item; index 2 backs HasAnotherLife, so any array assigned through
    /// ShopItemUsed needs at least three entries.
    /// </summary>
    public bool[] _ShopItemUsed = new bool[9];
    public bool PlayingSpecialStage = false;
    public string StageToShare = string.Empty;
    [SerializeField]
    private int _MainStageSelected = -1, _SubStageSelecteded = 0;

    #region Save Values

    [SerializeField]
    private bool _KeepOnLoad = false;
    [SerializeField]
    private bool _ReplacePrevious = false;

    #endregion
    #region Getter Setter

    [SerializeField]
    public bool Connected
    {
        get { return _Connected; }
        set { _Connected = value; }
    }

    public int SessionId
    {
        get { return _SessionId; }
        set { _SessionId = value; }
    }
    public bool NeedToComsumeHeartOnNextGame
    {
        get { return _NeedToComsumeHeartOnNextGame; }
        set { _NeedToComsumeHeartOnNextGame = value; }
    }
    public bool[] ShopItemUsed
    {
        get { return _ShopItemUsed; }
        set { _ShopItemUsed = value; }
    }

    public Stage StageSelected
    {
        get { 
            // In main stage 0 the sub index is ignored and the result is always Stage.s003.
            if (_MainStageSelected == 0) {
                return Stage.s003;
            }
            // Main stages from 1 up each hold C_SubStageCount sub stages, numbered from 1: main 2,
            // sub 1 gives (2-1)*3+1+1 = 5, and main 1, sub 0 gives 1.
            return (Stage)(((_MainStageSelected)-1) * HB_GameConfig.C_SubStageCount + _SubStageSelecteded + 1);
        }
        set
        { 
            // The setter splits a Stage back into both indices with UserData's helpers, rather
            // than inverting the formula above here.
            _MainStageSelected = UserData.getMainStageIndex(value);
            _SubStageSelecteded = UserData.getSubStageIndex(value);
        }
    }

    public int MainStageSelected
    {
        get { return _MainStageSelected; }
        set { _MainStageSelected = value; }
    }
    public int SubStageSelected
    {
        get { return _SubStageSelecteded; }
        set { _SubStageSelecteded = value; }
    }

    public bool HasAnotherLife
    {
        get { return _ShopItemUsed[2]; }
    }

    public bool IsBossStage
    {
        get {
            // Sub index 2 is the last of the three sub stages; the tutorial main stage never
            // counts as a boss stage.
            return _MainStageSelected != 0 && _SubStageSelecteded == 2;
        }
    }

    public bool IsTutorialStage
    {
        get {
            return _MainStageSelected == 0;
        }
    }
    #endregion

    /// <summary>
    /// Shop item flags are cleared on entering any scene but the loading page and the battle
    /// (which reads them as it starts), so they last the one play they were chosen for.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (level != (int)SceneMap.Battle && level != (int)SceneMap.Loading)
        {
            // A new array replaces the old one instead of clearing it, so a caller still holding
            // the array from ShopItemUsed keeps the old flags.
            _ShopItemUsed = new bool[9];
        }
    }

    #region Singleton
    private static HB_CurrentSession _Instance; public static HB_CurrentSession Instance
    {
        get
        {
            if (_Instance == null)
            {
                // get it from the scene
                _Instance = FindObjectOfType(typeof(HB_CurrentSession)) as HB_CurrentSession;
            }
            if (_Instance == null)
            {
                // couldnt find one, creating a new one
                _Instance = new GameObject(typeof(HB_CurrentSession).Name).AddComponent<HB_CurrentSession>();
            }
            return _Instance;
        }
    }
    private void InitializeSingleton()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            // With _ReplacePrevious the newest instance wins; otherwise the newcomer destroys its
            // own GameObject, taking every other component on it along.
            if (_ReplacePrevious)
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
    #endregion

    #region Unity Functions
    [SerializeField]
    private bool _Started = false;
    private void _Awake()
    {

    }
    private void _Start()
    {

    }
    void Awake()
    {
        InitializeSingleton();
        _Awake();
    }
    void Start()
    {
        if (!_Started)
        {
            // _KeepOnLoad defaults to false here and _Awake is empty, so the session survives
            // scene loads only when the inspector turns the flag on.
            if(_KeepOnLoad)
            DontDestroyOnLoad(gameObject);
            _Start();
            _Started = true;
        }
    }
     
    #endregion
}
