using UnityEngine;
using System.IO;

public class MainMenu_UI : JS_UIControl 
{
	#region variables
	public JS_UIControl Error_wizard;
	public JS_UIControl Info_wizard;

	public GameObject PlayNow_btn;
	public GameObject Connect_btn;
	#endregion
	
	#region ime
	public bool _KeepOnLoad = false;
	private bool _ReplacePrevious = false;
	private bool _Started = false;
	#endregion

	#region singleton
	private static MainMenu_UI _Instance;
	public static MainMenu_UI Instance
	{
		get
		{
			if (_Instance == null)
			{
			    _Instance = FindObjectOfType(typeof(MainMenu_UI)) as MainMenu_UI;
			}
			
			// finally
			if (_Instance == null)
			{
				_Instance = new GameObject(typeof(MainMenu_UI).Name)
					.AddComponent<MainMenu_UI>();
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
	#region methods
	private void goNextStage()
	{
		AudioManager.Instance.StopMusic();
		bool isNewPlayer = (HB_UserPreference.Instance.Get_FirstTime() == 1);
		int nextStage = isNewPlayer ? (int)SceneMap.Comic : (int)SceneMap.StageSelection;
		
		AudioManager.Instance.StopMusic();
		LoadingControl.Instance.LoadLevelWithLoadingBackground(nextStage
		                                     , (int)SceneMap.Loading
		                                     , new LoadingArg());
	}
	
	/// <summary>
    /// WizInterface callback
	/// </summary>
	public void PlayNow_btn_Click()
	{	
		Debug.Log("PlayNow_btn_Click");
		goNextStage();
	}
	
	/// <summary>
	/// WizInterface callback
	/// </summary>
	public void Connect_btn_Click()
	{
		Debug.Log("Connect_btn_Click");
        AudioManager.Instance.StopMusic();
		Debug.Log("Calling FB.Init");
        if(HB_UserAccount.Instance.FacebookInitialized){
            TryToLogin();
        }else{
            FB.Init(TryToLogin);
        }
	}

    private void TryToLogin()
    {
        HB_UserAccount.Instance.FacebookInitialized = true;
        Debug.Log("TryToLogin");
		string scope = "email,publish_actions";
        FB.Login(string.Empty, loginCallback);
    }

    private void loginCallback(FBResult result)
    {  
        Debug.Log("begin of loginCallback");
        if (FB.IsLoggedIn)
        {      
            HB_UserAccount.Instance.data.FacebookID = FB.UserId;
            HB_UserAccount.Instance.data.Save();
            
            Debug.Log("FB.IsLoggedIn == true");

            Connect_btn.SetActive(false);

            PlayNow_btn.transform.position = new Vector3(0.0f, PlayNow_btn.transform.position.y, PlayNow_btn.transform.position.z); 

            CacheProfilePicture();

            goNextStage();
        }else{
            Debug.Log("FB.IsLoggedIn == false");
            OpenChildWizard(Error_wizard);
        }
    }

    [ContextMenu("CacheProfilePicture")]
    void CacheProfilePicture()
    {
        string url = "https://graph.facebook.com/" + HB_UserAccount.Instance.data.FacebookID + "/picture?width=200&height=200";
        RequestArgs arg = new RequestArgs(url);
        ServerServicesManager.Instance.SendRequest(delegate(GameObject sender, RequestArgs args, RequestResult result)
        {
            HB_CurrentSession.Instance.ProfileTexture = result.www.texture;
            Debug.Log("picture get");
            byte[] bytes = HB_CurrentSession.Instance.ProfileTexture.EncodeToPNG();
            string pathToFile = Application.persistentDataPath + "/" + "profile.png";
            System.IO.File.WriteAllBytes(pathToFile, bytes);   
        }, arg);
    }

    [ContextMenu("ReadProfileFromDisk")]
    void ReadProfileFromDisk()
    {
        string pathToFile = Application.persistentDataPath + "/" + "profile.png";
        byte[] bytes = System.IO.File.ReadAllBytes(pathToFile);
        Texture2D texture = new Texture2D(200, 200);
        texture.LoadImage(bytes);
        texture.Apply();
    }

    [ContextMenu("TestLogin")]
    private void TestLogin()
    {
        OpenChildWizard(Info_wizard, null, new Info_WizardArgs("Connecting to server. Please wait.", false));
    }

    [ContextMenu("TestLoginCallback_True")]
    private void TestLoginCallback_True()
    {
        Info_wizard.Close();

        Connect_btn.SetActive(false);

        PlayNow_btn.transform.position = new Vector3(0.0f, PlayNow_btn.transform.position.y, PlayNow_btn.transform.position.z);

        OpenChildWizard(Info_wizard
                    , delegate(JS_UIControl parent, JS_WizardArg arg, WizardResult result)
                    {
                        goNextStage();
                    }
                    , new Info_WizardArgs("Success to login.", true));
    }

    [ContextMenu("TestLoginCallback_False")]
    private void TestLoginCallback_False()
    {
        Info_wizard.Close();
        OpenChildWizard(Error_wizard);
    }

    protected override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            JS_UIControl info = Info_wizard;
            OpenChildWizard(info
                        , delegate(JS_UIControl parent, JS_WizardArg arg, WizardResult result)
                        {
                            switch (result)
                            {
                                case WizardResult.OK:
                                    Lock_AllUIEvents();
                                    Application.Quit();
                                    break;

                                case WizardResult.Cancel:
                                    Debug.Log("Cancel quit");
                                    break;
                            }                            
                        }
                        , new Info_WizardArgs("Do you want to quit the game?"
                                        , true
                                        , true
                                        , Info_WizardArgs.TitleType.Quit));
        }

        base.Update();
    }
    #endregion
    #region system messages
    private void _Awake()
	{
        bool isLoginFacebook = false;
#if !UNITY_EDITOR
        isLoginFacebook = HB_UserAccount.Instance.HasFacebookBinding; // return true if fb setting existed
#endif
        
        PlayNow_btn.RegButtonEvent(this.gameObject, UIButtonMessage.Trigger.OnClick, "PlayNow_btn_Click");
        Connect_btn.RegButtonEvent(this.gameObject, UIButtonMessage.Trigger.OnClick, "Connect_btn_Click");

        if(isLoginFacebook)
        {
            Connect_btn.SetActive(false);
            PlayNow_btn.transform.position = new Vector3(0.0f, PlayNow_btn.transform.position.y, PlayNow_btn.transform.position.z); 
        }
	}	
	
	private void _Start()
	{
		AudioManager audioManager = AudioManager.Instance;
		audioManager.PlayMusic(audioManager.Menu_Audio, true);
	}
	
	void Awake()
	{
		InitializeSingleton();

		this._Awake();

        if(_KeepOnLoad){
            DontDestroyOnLoad(gameObject);
        }
	}

	void Start()
	{
		if (_Started == false)
		{
			this._Start();

			_Started = true;
		}
	}
	#endregion
}
