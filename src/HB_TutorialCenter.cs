/*
 * Runs tutorial stops. Each stop advances _CurrentIndex, disables the pause button, pauses the
 * game through PauseResumeControl, and shows the matching picture from PitureOnPause. It then
 * waits through WaitHandle until ClosePictureAndResume hides the picture and resumes. NeedJump
 * reads _JumpSequence using the same _CurrentIndex and advances it on each read, so both reading
 * the property and reaching a stop move the shared position. It is a singleton reached through
 * Instance; _Awake resets the index and sequence and forces _KeepOnLoad off, so this object is not
 * kept across scene loads.
 */
using UnityEngine;

public class HB_TutorialCenter : MonoBehaviour 
{
	[SerializeField]
	private bool[] _JumpSequence = new bool[]{true, true, true, true, true, true, true};
	public bool NeedJump 
	{
		// The index starts at -1, so the first read returns element 0; the seven entries cover
		// indices 0 to 6.
		get {   _CurrentIndex ++; return _JumpSequence[_CurrentIndex]; }
	}
	
	private float _LastTriggerTime;
	private float _MinWaitTime = 1.5f;
	
	/// <summary>
	/// -1 means neither a stop nor a NeedJump read has happened yet.
	/// </summary>
	private int _CurrentIndex = -1;
	public GameObject[] PitureOnPause = new GameObject[]{};
	public GameObject _CurrentPiture;
	
	 
	
	[ContextMenu("SimulateTriggerCollider")]
	void SimulateTriggerCollider()
	{
	    // index of PitureOnPause increase by 1
		ReportTriggerTutorialPoint(null);
	}
	
    // Wait Action Exucute Methods
    //---------------------------------------------------------------
	private void ReportTriggerTutorialPoint(GameObject tutorialCollider)
	{
		// index of PitureOnPause increase by 1
		_CurrentIndex ++;
		
		// The pause button stays disabled until ClosePictureAndResume turns it back on, which
		// covers the whole time the picture is shown.
		HB_Battle_UI.Instance.SetPauseButtonEnable(false);
		PauseResumeControl.Instance.Pause();
		
		// PitureOnPause needs an entry at every index reached; the index counts earlier stops and
		// NeedJump reads alike.
		_CurrentPiture = PitureOnPause[ _CurrentIndex ];
        
        _LastTriggerTime = Time.time;
        
		_CurrentPiture.gameObject.SetActive(true);
	    
	    // ClosePictureAndResume runs once the jump is pressed and at least _MinWaitTime has passed
	    // since the picture appeared.
	    WaitHandle.WaitFor( JumpInputAfterAvailableTime, ClosePictureAndResume);
	}
	
	private void ClosePictureAndResume()
	{
		Debug.Log(_CurrentIndex);
		_CurrentPiture.SetActive(false);
		HB_Battle_UI.Instance.SetPauseButtonEnable(true);
        PauseResumeControl.Instance.Resume();
	}
	
	private bool JumpInputAfterAvailableTime ()
	{
		Debug.Log("Checking JumpInputAfterAvailableTime");
		bool _CollectedJumpInput = ControlInputManager.Instance.CheckJumpInputInTutorial();
		bool EnoughTimePassedThroughLastTriggerTutorialPoint 
			= ( Time.time >= _LastTriggerTime + _MinWaitTime ) ;
		// Both conditions must hold in the same check; with a stop at t = 10 and the 1.5 s wait, a
		// jump counts only from t = 11.5.
		return ( _CollectedJumpInput && EnoughTimePassedThroughLastTriggerTutorialPoint );
    }
	// Wait Action Exucute Methods
    //---------------------------------------------------------------
	
	// Monobehaviour methods
    //--------------------------------
    [SerializeField] private bool _KeepOnLoad;
    [SerializeField] private bool _ReplacePrevious;
    private void _Awake() 
	{
		// This overrides the inspector value, so Start never calls DontDestroyOnLoad for this
		// component.
		_KeepOnLoad = false;
		_CurrentIndex = -1;
		_JumpSequence = new bool[]{true, true, true, true, true, true, true};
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

    private static HB_TutorialCenter _Instance;
    public static HB_TutorialCenter Instance
    {
        get
        {
            //check if the instance has really been initiated
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(HB_TutorialCenter)) 
                    as HB_TutorialCenter;
            }

            if (_Instance == null)
            {
                GameObject go = new GameObject(
                    typeof(HB_TutorialCenter).Name);
                // If no instance exists, a new GameObject carrying this component is created, and
                // its Awake resets the index and sequence.
                _Instance = go.AddComponent<HB_TutorialCenter>();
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
            // With _ReplacePrevious set, the newer object takes over and the old one is destroyed;
            // otherwise the newer one destroys itself.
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
