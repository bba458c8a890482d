/*
 * Serves as the scene-level hub for the menu UI, holding references to every panel and wizard and
 * exposing itself through a lazily found singleton. It tracks one current wizard, which is closed
 * whenever another is switched in. Awake registers the singleton before Start opens the ranking
 * wizard, starts the menu music and adjusts the top bar and heart purchase buttons. Escape leaves
 * for the stage selection scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class HB_ManagementUI : JS_UIControl 
{
	#region varialbe
	public GameObject WizardBackground_sprite;

	public GameObject Mail_btn;
	public GameObject MailNew_Sprite;
	
	public JS_UIControl TopBarPanel_wizard;
	public JS_UIControl RightSidePanel_wizard;
	public JS_UIControl HeartPanel_wizard; 
	public JS_UIControl Ranking_wizard;
	public JS_UIControl Message_Wizard;
	public JS_UIControl Transform_Wizard;
	public JS_UIControl Redeem_wizard;

	public JS_UIControl LuckyWheel_wizard;
	public JS_UIControl LuckyResult_wizard;
	public JS_UIControl Setting_wizard;

	public JS_UIControl IAP_BuyCoin_ip5_wizard;
	public JS_UIControl IAP_BuyEgg_ip5_wizard;
	public JS_UIControl IAP_BuyHeart_ip5_wizard;

	public JS_UIControl IAP_BuyCoin_ipad_wizard;
	public JS_UIControl IAP_BuyEgg_ipad_wizard;
	public JS_UIControl IAP_BuyHeart_ipad_wizard;
	
	public JS_UIControl Error_wizard;
	public JS_UIControl Info_wizard;
	
	/// <summary>
	/// Changed only by SwitchCurrentWizard; it is the wizard the next switch will close.
	/// </summary>
	private JS_UIControl _CurrentActiveWizard;
	#endregion
	#region ime
	[SerializeField] bool _KeepOnLoad = false;
	[SerializeField] private bool _ReplacePrevious = false;
	[SerializeField] bool _Started = false;
	#endregion
	#region singleton
	private static HB_ManagementUI _Instance;
	/// <summary>
	/// Returns the registered instance, else the first one found in the scene, else a new
	/// GameObject with a fresh component, so it never returns null.
	/// </summary>
	public static HB_ManagementUI Instance
	{
		get
		{
			if (_Instance == null)
			{
			    _Instance = FindObjectOfType(typeof(HB_ManagementUI)) as HB_ManagementUI;
			}
			
			// finally
			if (_Instance == null)
			{
				_Instance = new GameObject(typeof(HB_ManagementUI).Name)
					.AddComponent<HB_ManagementUI>();
			}
			
			return _Instance;
		}
	}
	
	void InitializeSingleton()
	{
		if (_Instance == null)
		{
			_Instance = this;				
		}
		else if(_Instance != this)
		{
			// With _ReplacePrevious false, a second copy destroys itself and the first registered
			// instance stays.
			if (_ReplacePrevious) // new one replace old one
			{
				// Previous one is never called. Replace it.
				Destroy(_Instance.gameObject);
				
				_Instance = this;
			}
			else // old one replace new on
			{
				// our registered instance is different from this one.
				Destroy(gameObject);
			}
		}
	}
	#endregion
	
	#region public
	public JS_UIControl CurrentActiveWizard{
		get{ return _CurrentActiveWizard;}
		}
	
	/// <summary>
	/// Closes the previous wizard with Close(true) but does not open the new one; callers open it
	/// themselves, as _Start does right after switching.
	/// </summary>
	public void SwitchCurrentWizard(JS_UIControl wizard)
	{
		if(_CurrentActiveWizard != null)
		{
			_CurrentActiveWizard.Close(true);	
		}
		
		_CurrentActiveWizard = wizard;	
		
	}
	
	List<JS_UIControl> ALlWizards = new List<JS_UIControl>();
	/// <summary>
	/// Passing null locks every wizard in ALlWizards, since none equals it.
	/// </summary>
	public void LockAllWizardExceptOne(JS_UIControl except)
	{
		foreach (JS_UIControl wiz in ALlWizards) 
		{
			if(except != wiz)
			{
				wiz.Lock_AllUIEvents();	
			}
		}
	}
	public void UnlockAllWizard()
	{
		foreach (JS_UIControl wiz in ALlWizards) 
		{
			wiz.Unlock_AllUIEvents();	
		}
	}
	
    protected override void Update()
    {        
        // Escape always loads the stage selection through the loading background and skips
        // base.Update for this frame.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
			AudioManager.Instance.StopMusic();
		    // config is default setting, no need to pass parameter
			LoadingControl.Instance.LoadLevelWithLoadingBackground (
				(int)SceneMap.StageSelection
				,(int)SceneMap.Loading
				,null);
			return;
        }

        base.Update();
    }
    #endregion
	
	#region system messages
	private void _Awake()
	{
		// Because this runs in Awake, _KeepOnLoad is false by the time Start checks it, whatever
		// the inspector holds, so the object is not kept across scene loads.
		_KeepOnLoad = false;
	}	
	
	private void _Start()
	{
		HB_TopBarPanel_Wizard top = TopBarPanel_wizard as HB_TopBarPanel_Wizard;
		top.EggAdd_btn.SetActive(false);
		
		// Turns the heart wizard's request button back on, undoing the hide that
		// HB_IAP_Wizard.Awake applies when there is no Facebook binding, provided that Awake ran
		// first.
		HB_IAP_Wizard ipad_iap_heart = IAP_BuyHeart_ip5_wizard as HB_IAP_Wizard;
		if(ipad_iap_heart.Request_btn != null)
		{
			ipad_iap_heart.Request_btn.SetActive(true);
		}
		
		AudioManager audioManager = AudioManager.Instance;
		audioManager.PlayMusic(audioManager.Menu_Audio, true);
		
		// Any wizard already current is closed before the ranking wizard becomes current and is
		// opened.
		SwitchCurrentWizard(Ranking_wizard);
		OpenChildWizard(Ranking_wizard);
	}
	
	void Awake()
	{
		InitializeSingleton();
		this._Awake();
	}

	void Start()
	{
		if (_Started == false)
		{
			
			if(_KeepOnLoad){
				DontDestroyOnLoad(gameObject);
			}
			
			this._Start();
			_Started = true;
		}
	}
	#endregion
}
