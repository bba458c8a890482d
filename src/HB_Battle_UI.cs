/*
 * Battle HUD that writes the shield, coin, nut, crazy-bar and progress values that other code
 * pushes in, and switches the HUD between play, pause and end-of-game states. Start subscribes
 * private handlers to HB_BattleCenter events. Win and game over stop the music, play a separate
 * end sound and open the win or lose wizard. Crazy-time and boss transitions hide the progress
 * display and lock the pause button until they finish. Awake registers the object as a singleton
 * that is not kept across scene loads, reachable through Instance.
 */
using UnityEngine;
using System;

public class HB_Battle_UI : JS_UIControl
{
    //----------------------------Attributes Cache------------------------//
    //Progress Display 
    public ProgressDisplay _ProgressDisplay;

    //shield

    public GameObject Shield_text;

    /// <summary>
    /// Optional: SetCrazyBar skips the bar update when this is not wired.
    /// </summary>
    public HB_BarControl CrazyBarControl;

    //coin
    public GameObject Coin_text;

    //Nut
    public GameObject Nut_text;

    //----------------------------Button Btn------------------------//
    //pause btn
    public GameObject Pause_btn;


    //----------------------------External Wizards Ptr------------------------//
    public JS_UIControl Pause_wizard;
    /// <summary>
    /// The win and lose wizards are deactivated in Awake and opened only by _OnWinGame and
    /// _OnGameOver.
    /// </summary>
    public JS_UIControl Win_wizard;
    public JS_UIControl Lose_wizard;

    //----------------------------Extra Wires------------------------//
    public AudioSource _TempSourceOnEndGame;

    //----------------------------Singleton Definition------------------------//    
    protected static HB_Battle_UI _Instance;      

    //--------------------------------------Function----------------------------------//

    public void SetProgress(float progressPercent){
        // SetProgress skips the call when no display is wired. The game-over and transition
        // handlers below use _ProgressDisplay directly, so they need it set.
        if (_ProgressDisplay != null) _ProgressDisplay.SetProgress(progressPercent);
    }

    public void SetShield(int n, int d)
    {
        // Shows "current/max", e.g. SetShield(0, 2) shows "0/2".
        Shield_text.SetLabel(n.ToString() + "/" + d.ToString());
    }


    public void SetCrazyBar(int current, int max)
    {
        // This is float division: 3 of 4 gives 75, and 5 of 4 gives 125, which the bar clamps to
        // 100. With max 0 the result is infinite or NaN rather than an exception.
        float percent = 100f * current / max;
        if (CrazyBarControl != null)
        CrazyBarControl.SetBarPrecentage(percent);
    }

    public void SetCoin(int n)
    {
        Coin_text.SetLabel(n.ToString());
    }

    public void SetNut(int n)
    {
        Nut_text.SetLabel(n.ToString());
    }

    protected virtual void Pause_btn_Click()
    {
        // After a loss the click is ignored, so the pause wizard cannot open over the lose wizard.
        if (HB_BattleResult.Instance.Losed){           
            return;             //No need to pause as game is already over!
        }
        // The game is paused before the wizard opens. The empty callback means nothing runs here
        // when the wizard closes; the pause wizard's Continue button calls
        // HB_BattleCenter.StartToCountDown itself.
        PauseResumeControl.Instance.Pause();
        Debug.Log("Pause_btn_Click");        
        OpenChildWizard(Pause_wizard, delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result) { }, null);
    }

    public void SetPauseButtonEnable(bool enable)
    {
        // The flag is inverted: enabling the button means no longer blocking its events.
        Pause_btn.SetBlockButtonEvent(!enable);
    }

    public void ResetDisplay()
    {
        SetNut(0);
        SetCoin(0);
        SetShield(0, 2);
    }

    //--------------------------------FOR BATTLE WIZARD--------------------//
    //------------------------------------------------------------------//


    void _OnWinGame()
    {
        Debug.Log("_OnComplete - open win wizard");
        
        // Pause is locked first so the player cannot open the pause wizard over the win wizard.
        SetPauseButtonEnable(false);

        //----Retreive and stop---
        AudioManager audioMgr = AudioManager.Instance;
        //NOTE: **Since whole background is play by single track, To block background while playing effect, we need to use this
        audioMgr.SetBlockEffect(true);
        audioMgr.StopMusic();
        // The returned source is kept so the end-game wizard buttons can stop this sound at once
        // when leaving.
        _TempSourceOnEndGame =   audioMgr.PlaySoundEffectSeparated(audioMgr.WinGame_Audio,false);       

        OpenChildWizard(Win_wizard, delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result) { }, null);
    }

    void _OnGameOver()
    {
        SetPauseButtonEnable(false);
        // Disabling the component stops its Update, so the progress marker stops moving.
        _ProgressDisplay.enabled = false;   //Disable Moving animation.

        AudioManager audioMgr = AudioManager.Instance;
        audioMgr.SetBlockEffect(true);
        audioMgr.StopMusic();
        _TempSourceOnEndGame = audioMgr.PlaySoundEffectSeparated(audioMgr.LoseGame_Audio, false);

        SetPauseButtonEnable(false);
        OpenChildWizard(Lose_wizard, delegate (JS_UIControl parent, JS_WizardArg args, WizardResult result) { }, null);
    }
    //------------------------------------------------------------------//
    //--------------------------------FOR BATTLE WIZARD--------------------//




    //--------------------------------CrazyTime MoftoSwitch--------------------//
    //------------------------------------------------------------------//
   
    //Round Preparation Start!
    void _OnCrazyTimePreperationStart()
    {
        _ProgressDisplay.enabled = false;
        _ProgressDisplay.transform.parent.SetDescendantRenderer(false);
        // This goes through Instance, which returns this object once Awake has registered it.
        Instance.SetPauseButtonEnable(false);
    }

    //Round Preparation Complete!
    void _OnCrazyTimePreperationComplete()
    {
        // Only pause comes back here; the progress display stays hidden until the termination is
        // complete.
        SetPauseButtonEnable(true);
    }

    //Round Termination Start!
    void _OnCrazyTimeTerminationStart()
    {
        SetPauseButtonEnable(false);
    }

    //Round Termination Complete!
    void _OnCrazyTimeTerminationComplete()
    {
        // Progress movement and rendering come back only at termination complete, mirroring what
        // preparation start hid.
        _ProgressDisplay.enabled = true;
        _ProgressDisplay.transform.parent.SetDescendantRenderer(true);
        SetPauseButtonEnable(true);
    }

    /// <summary>
    /// Called once from Start. Together the four handlers hide the progress display from
    /// preparation start to termination complete. Pause is allowed only between preparation
    /// complete and termination start.
    /// </summary>
    private void RegCrazyTimeEvent()
    {
        //Add to "Round" sequence for Preparation and Termination
        HB_BattleCenter.Instance.OnCrazyTimePreparationStart += _OnCrazyTimePreperationStart;
        HB_BattleCenter.Instance.OnCrazyTimePreparationComplete += _OnCrazyTimePreperationComplete;

        HB_BattleCenter.Instance.OnCrazyTimeTerminationStart += _OnCrazyTimeTerminationStart;
        HB_BattleCenter.Instance.OnCrazyTimeTerminationComplete += _OnCrazyTimeTerminationComplete;
    }
    //--------------------------------CrazyTime MoftoSwitch--------------------//
    //------------------------------------------------------------------//

    //--------------------------------Boss Moftoswitch--------------------//
    //------------------------------------------------------------------//
    //Round Preparation Start!
    void _OnBossTransitionStart()
    {
        // During a boss transition the progress display stops and is hidden, and pause is locked.
        _ProgressDisplay.enabled = false;
        _ProgressDisplay.transform.parent.SetDescendantRenderer(false);
        SetPauseButtonEnable(false);
    }

    //Round Preparation Complete!
    void _OnBossTransitionComplete()
    {
        // Restores everything that _OnBossTransitionStart turned off.
        _ProgressDisplay.enabled = true;
        _ProgressDisplay.transform.parent.SetDescendantRenderer(true);
        SetPauseButtonEnable(true);
    }

    private void RegBossEvent()
    {
        HB_BattleCenter.Instance.OnBossTransitionStart += _OnBossTransitionStart;
        HB_BattleCenter.Instance.OnBossTransitionComplete += _OnBossTransitionComplete;
    }
    //--------------------------------Boss Moftoswitch--------------------//
    //------------------------------------------------------------------//

    //--------------------------------BUTTON SETUP--------------------//
    void Awake()
    {
        // Passing false means the HUD is not kept across scene loads. A second copy in the scene
        // destroys itself here.
        InitializeSingleton(false); 
        ResetDisplay();
        //Disable at first;    
        Win_wizard.gameObject.SetActive(false);
        // All three wizards start hidden and are activated only through OpenChildWizard.
        Lose_wizard.gameObject.SetActive(false);
        Pause_wizard.gameObject.SetActive(false);
    }

    void Start()
    {
        // The handler is found by its name, so renaming Pause_btn_Click breaks the button without
        // a compile error.
        Pause_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Pause_btn_Click");   

        //Win!
        HB_BattleCenter.Instance.OnWinGame  += _OnWinGame;
        //Lose!
        HB_BattleCenter.Instance.OnGameOver += _OnGameOver;

        //Reg PartyEvent
        RegCrazyTimeEvent();

        //Boss event
        RegBossEvent();

        // The crazy bar starts empty, measured against the level's crazy-time requirement.
        SetCrazyBar(0, HB_LevelParameterCenter.Instance.AppliedParamter.CrazyTimeRequirement);

    }
    #region Singleton Definiation
    public static HB_Battle_UI Instance
    {
        get
        {
            // Lookup is lazy: the cached instance is used first, then a scene search.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(HB_Battle_UI)) as HB_Battle_UI;
            }
            if (_Instance == null)
            {
                // As a last resort a bare object is created, whose public references are then all
                // unset.
                _Instance = new GameObject(typeof(HB_Battle_UI).Name).AddComponent<HB_Battle_UI>();
            }
            return _Instance;
        }

    }

    protected void InitializeSingleton(bool keepOnLoad)
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            // Only the duplicate's GameObject is removed; the registered instance stays.
            Destroy(gameObject);
        }
        if (keepOnLoad) DontDestroyOnLoad(gameObject);
    }

 
    #endregion


}
