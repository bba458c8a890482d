/*
 * Central tuning values for the game: compile-time constants for feature switches, counts and
 * caps, plus inspector-editable floats for bounds, positions, depths and timings. One instance is
 * kept through the same find-or-create Instance and InitializeSingleton used by the other
 * singletons. Its _Awake also fixes the frame rate, background running and screen orientation, and
 * forces _KeepOnLoad so Start marks the object to survive scene loads.
 */
using UnityEngine;

[System.Serializable]
public class HB_GameConfig : MonoBehaviour
{

    /// <summary>
    /// These are const, so C# copies their values into every place that uses them at compile time;
    /// changing one takes effect only once the dependent code is rebuilt.
    /// </summary>
    public const bool C_ALLOWCHEAT = false;
    public const bool C_STANDALONE = false;
    public const bool C_IAP = false;
    public const bool C_SHARE = true;

    public const int C_NormalStageMaxIndex = 13;
    /// <summary>
    /// HB_CurrentSession.StageSelected multiplies by this, so changing it shifts the Stage value of
    /// every stage from main stage 2 onward.
    /// </summary>
    public const int C_SubStageCount = 3;
    public const int C_CharacterCount = 13;
    public const int C_CharacterMaxLevel = 5;
    public const int C_PlayMaxLevel = 100;

    public const int C_MaxSiverCoin = 999999;
    public const int C_MaxEgg = 999999;
    public const int C_MaxItem = 99;

    public float Land_Z;

    public Vector3 CountDownOffSetToHero = new Vector3(-0.51f, 1.68f, 0.25f);

    #region Ground Monitor Information
    /// <summary>
    /// Public fields are serialized, so the values saved on a scene's copy in the inspector take
    /// the place of these initializers.
    /// </summary>
    public float UpBound = 4.5f;
    public float DownBound = -4.5f;
    public float LeftBoundX = 8f;
    public float RightBoundX = -8f;
    #endregion
    #region Alive/Dead Info

    public float Land_Y_Initial;
    public float Crazy_Y_Initial;
    public float Boss_Y_Initial;
    public float Land_X_Initial;
    public float Hero_Z_Dead = 0.5f;
    public float Hero_Z_Alive = 0.6f;
    public float Cam_Z = 10f;
    public float CrazyBackground_Z_Visible = -40f;
    public float Background_Z_Visible = -50f;
    public float Background_Z_Invisible = -1000f;
    /// <summary>
    /// The hero and follower offsets are stored as pairs of equal size and opposite sign: -2.755
    /// against 2.755 here, and 5.7 against -5.7 further down.
    /// </summary>
    public float Hero_DY_ = -2.755f;
    public float HeroFollower_Dy = 2.755f;
    public float GroundPosition = -2.65f;
    public float Hero_CrazyRevertHeight = 5f;
    public float Crazy_X_Initial = 3000f;
    public float Boss_X_Initial = 10000f;
    public float Hero_DX_FromLand = 5.7f;
    public float HeroFollower_dx = -5.7f;
    public float Crazy_DZ;

    public float CrazyLigthDuration = 0.9f;
    public float BossTransitionTime = 1f;

    #endregion

    public float MinJumpDuration = 0.4f;
    public float MinHeightToReachInSingleJump = 1f;
    public float MinTutorialWaitTime = 1f;

    public int CrazyLandBufferSet = 20;
    public int BossLandBufferSet = 1;
    public int StageLandBufferSet = 1;




	#region Save Values

    [SerializeField]
    private bool _KeepOnLoad = false;
    [SerializeField]
    private bool _ReplacePrevious = false;

    #endregion

#region Singleton
    private static HB_GameConfig _Instance; public static HB_GameConfig Instance
    {
        get
        {
            if (_Instance == null)
            {
                // get it from the scene
                _Instance = FindObjectOfType(typeof(HB_GameConfig)) as HB_GameConfig;
            }
            if (_Instance == null)
            {
                // couldnt find one, creating a new one
                _Instance = new GameObject(typeof(HB_GameConfig).Name).AddComponent<HB_GameConfig>();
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
	private void _Start()
	{

	}
    /// <summary>
    /// Runs in Awake after InitializeSingleton, so even a duplicate about to be destroyed applies
    /// these application-wide settings.
    /// </summary>
    private void _Awake() { 
        Application.targetFrameRate = 60;
        Application.runInBackground = false;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        
        // Set here whatever the inspector says, so Start calls DontDestroyOnLoad for this object.
        _KeepOnLoad = true;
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
			if(_KeepOnLoad)
			DontDestroyOnLoad(gameObject);
			_Start();
			_Started = true;
		}
	}
     
	#endregion
}
