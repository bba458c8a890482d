#define ST_DEBUG

using UnityEngine;
using System.Collections.Generic;

public class HB_StageSelecionUI : JS_UIControl
{
	public List<HB_StageListItem> StageList = new List<HB_StageListItem>();

	[ContextMenu("TryToGetList")]
	private void TryToGetList()
	{
		// 讀取階關
		StageList = new List<HB_StageListItem>();
		transform.DepthFirstSearch(
			(gObj, depth, index) => {
			if (gObj.GetComponent<HB_StageListItem>() != null) {
				StageList.Add(gObj.GetComponent<HB_StageListItem>());
			}
		});
	}

	public GameObject StageName_text;
	public GameObject[] SubStages_text;
	public GameObject[] SubStageLocks_sprite;

	public GameObject StageGrid;

	public GameObject Back_btn;
	public GameObject SubStage_1_btn;
	public GameObject SubStage_2_btn;
	public GameObject SubStage_3_btn;
	public GameObject Tutorial_btn;
	public GameObject DragPanel;
	public GameObject NextStage_btn;
	public GameObject PrevStage_btn;

	[HideInInspector]
	public Color UnlockMainStageTintColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	[HideInInspector]
	public Color LockMainStageTintColor = new Color(0.235f, 0.235f, 0.235f, 0.686f);

	[SerializeField]
	int _MainStageIndex;

	protected override void Update() 
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Back_btn_Click();
		}
		else {
			base.Update();
		}
	}

	private void SwitchMainStage(int stageIndex)
	{
		string title = string.Empty;

		if (stageIndex == 0) {
			title += "TUTORIAL";
		}
		else {
			title = "STAGE " + stageIndex;
		}

		NGUI_Extension.SetLabel(StageName_text, title);

		// SubStages
		if (stageIndex == 0) {

			// Tutorial mode
			SwitchTutorialMode(true);

		}
		else {

			SwitchTutorialMode(false);

			// Normal mode
			for (int i=0; i<SubStages_text.Length; i++) 
			{
				NGUI_Extension.SetLabel(SubStages_text[i], stageIndex + "-" + (i+1));
			}

			// Progress
			SubStage_SetProgress(stageIndex);
		}

		for (int i=0; i<StageList.Count; i++) 
		{
			HB_StageListItem item = StageList[i];

			if (i == stageIndex) {
				item.SwitchToOpenMode();
			}
			else {
				item.SwitchToCloseMode();
			}
		}
	}

	public void SubStage_SetProgress(int mainStage)
	{
		List<GameObject> stageBtnList = new List<GameObject> { SubStage_1_btn, SubStage_2_btn, SubStage_3_btn };

		int passedStageIndex = HB_UserAccount.Instance.data.LatestSub;
		int passedMainStage = HB_UserAccount.Instance.data.LatestMain;
		int subStageCount = 3;

		for (int i=0; i<subStageCount; i++) 
		{
			bool completed = i <= passedStageIndex;

			if (passedMainStage > mainStage) {
				completed = true;
			}

			SubStages_text[i].SetActive(completed);
			SubStageLocks_sprite[i].SetActive(!completed);

			NGUI_Extension.SetBlockButtonEvent(stageBtnList[i], !completed);
		}
	}

	private void MainStage_SetProgress(int completed)
	{
		int stageCount = StageGrid.transform.childCount; 
		for (int i=0; i<stageCount; i++) 
		{
			bool isPass = i <= completed; 
			Transform child = StageGrid.transform.GetChild(i); 

			foreach (UISprite sprite in child.GetComponentsInChildren<UISprite>())
			{
				if (isPass) {
					NGUI_Extension.SetSpriteColorTint(sprite.gameObject, UnlockMainStageTintColor);
				}
				else {
					NGUI_Extension.SetSpriteColorTint(sprite.gameObject, LockMainStageTintColor);
				}
			}
		}
	}

	#region UI Event handler
	protected virtual void Back_btn_Click() 
	{
		#if ST_DEBUG
		Debug.Log("Back_btn_Click");
		#endif

		AudioManager.Instance.StopMusic();

		LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.MainMenu, (int)SceneMap.Loading);
	}

	protected virtual void SubStage_1_btn_Click() 
	{
		#if ST_DEBUG
		Debug.Log("SubStage_1_btn_Click");
		#endif

		OnCompleteStageSelection(0);
	}

	protected virtual void SubStage_2_btn_Click() 
	{
		#if ST_DEBUG
		Debug.Log("SubStage_2_btn_Click");
		#endif

		OnCompleteStageSelection(1);
	}

	protected virtual void SubStage_3_btn_Click() 
	{
		#if ST_DEBUG
		Debug.Log("SubStage_3_btn_Click");
		#endif

		OnCompleteStageSelection(2);
	}

	protected virtual void Tutorial_btn_Click() 
	{
		// Force to use Haha.
		HB_UserAccount.Instance.data.useBouncer(Bouncer.Haha);

		OnCompleteStageSelection(0);
	}

	private void OnCompleteStageSelection(int subStage)
	{
		HB_CurrentSession.Instance.SubStageSelected = subStage;
		SlidingBehaviour panel = DragPanel.GetComponent<SlidingBehaviour>();
		int mainStage = panel.CurrentIndex;
		HB_CurrentSession.Instance.MainStageSelected = mainStage;

		bool tutorialMode = (mainStage == 0);

		AudioManager.Instance.StopMusic();

		if (tutorialMode) {
			LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Battle, (int)SceneMap.Loading);
		}
		else {
			LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Management, (int)SceneMap.Loading);
		}
	}

	private void SwitchTutorialMode(bool tutorial)
	{
		Tutorial_btn.SetActive(tutorial);
		SubStage_1_btn.SetActive(!tutorial);
		SubStage_2_btn.SetActive(!tutorial);
		SubStage_3_btn.SetActive(!tutorial);

		SubStageLocks_sprite[0].SetActive(!tutorial);
		SubStageLocks_sprite[1].SetActive(!tutorial);
		SubStageLocks_sprite[2].SetActive(!tutorial);
	}

	private void _SlidingCompleteCallback(GameObject sender, CallbackArg args)
	{
		var panel = sender.GetComponent<SlidingBehaviour>();
		int index = panel.CurrentIndex;
		SwitchMainStage(index);
	}

	protected virtual void NextStage_btn_Click() 
	{
		#if ST_DEBUG
		Debug.Log("NextStage_btn_Click");
		#endif

		SlidingBehaviour panel = DragPanel.GetComponent<SlidingBehaviour>();

		int recordMainStageIndex = HB_UserAccount.Instance.data.LatestMain;

		if (recordMainStageIndex <= panel.CurrentIndex) {
			// reach limit
			return;
		}

		panel.StartSlide(1, _SlidingCompleteCallback);
	}

	protected virtual void PrevStage_btn_Click()
	{
		#if ST_DEBUG
		Debug.Log("PrevStage_btn_Click");
		#endif

		SlidingBehaviour panel = DragPanel.GetComponent<SlidingBehaviour>();
		panel.StartSlide(-1, _SlidingCompleteCallback);
	}

	#endregion

	#region Display Initialization
	[SerializeField]
	private void InitializeDisplay()
	{
		// index mainstage
		_MainStageIndex = HB_CurrentSession.Instance.MainStageSelected;
		if( _MainStageIndex < 0 )
		{
			_MainStageIndex = HB_UserAccount.Instance.data.LatestMain;
		}


		// Dragging Control
		SlidingBehaviour panel = DragPanel.GetComponent<SlidingBehaviour>();
		panel.SetToIndex(_MainStageIndex);

		SwitchMainStage(_MainStageIndex);
	}
	#endregion

	private void Initialize()
	{
		int mainStageDefault = 1;
		for (int i=0; i<SubStages_text.Length; i++) 
		{
			NGUI_Extension.SetLabel(SubStages_text[i], mainStageDefault + "-" + (i+1));
		}

		NGUI_Extension.RegButtonEvent(Back_btn,         this.gameObject, UIButtonMessage.Trigger.OnClick, "Back_btn_Click"        );
		NGUI_Extension.RegButtonEvent(SubStage_1_btn,   this.gameObject, UIButtonMessage.Trigger.OnClick, "SubStage_1_btn_Click"  );
		NGUI_Extension.RegButtonEvent(SubStage_2_btn,   this.gameObject, UIButtonMessage.Trigger.OnClick, "SubStage_2_btn_Click"  );
		NGUI_Extension.RegButtonEvent(SubStage_3_btn,   this.gameObject, UIButtonMessage.Trigger.OnClick, "SubStage_3_btn_Click"  );
		NGUI_Extension.RegButtonEvent(Tutorial_btn,     this.gameObject, UIButtonMessage.Trigger.OnClick, "Tutorial_btn_Click"    );
		NGUI_Extension.RegButtonEvent(NextStage_btn,    this.gameObject, UIButtonMessage.Trigger.OnClick, "NextStage_btn_Click"   );
		NGUI_Extension.RegButtonEvent(PrevStage_btn,    this.gameObject, UIButtonMessage.Trigger.OnClick, "PrevStage_btn_Click"   );
	}

	#region Standard Singleton iherited from MonoBehavior
	[SerializeField]
	private bool _KeepOnLoad;
	[SerializeField]
	private bool _ReplacePrevious;
	[SerializeField]
	private bool _Started;
	private static HB_StageSelecionUI _Instance;
	public static HB_StageSelecionUI Instance
	{
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType(typeof(HB_StageSelecionUI)) as HB_StageSelecionUI;
			}
			
			if (_Instance == null) {
				_Instance = new GameObject(typeof(HB_StageSelecionUI).Name).AddComponent<HB_StageSelecionUI>();
			}
			
			return _Instance;
		}
	}
	private void InitializeSingleton()
	{
		if (_Instance == null) {
			_Instance = this;
		}
		
		else if (_Instance != this) {
			
			if (_ReplacePrevious) {
				GameObject.Destroy(_Instance.gameObject);
				_Instance = this;
			}
			else {
				GameObject.Destroy(this.gameObject);
			}
		}
	}
	#endregion
	
	#region Instance Methods
	private void _Awake()
	{
	}
	
	private void _Start()
	{
		Initialize();
		InitializeDisplay();

		AudioManager am = AudioManager.Instance;
		AudioManager.Instance.PlayMusic(am.Menu_Audio, isLoop:true);
	}
	#endregion
	
	private void Awake()        { InitializeSingleton();                                     _Awake();               }
	private void Start()        { if (!_Started) { if (_KeepOnLoad) DontDestroyOnLoad(gameObject);   _Start(); _Started = true; } }
}
