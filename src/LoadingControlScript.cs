/*
 * Drives a two-step scene change. LoadLevelWithLoadingBackground records the target level, starts
 * any server or preparation work that scene needs, and opens the loading scene. Update then polls
 * each frame until the target level's stream progress reaches 1 and the per-scene completion
 * condition holds. A coroutine then loads the target after half a second. The object survives
 * scene loads and destroys itself after the switch, so each load runs on the instance Instance
 * finds or creates. Server callbacks only set reply flags that the completion condition reads.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using Object=UnityEngine.Object;

public class LoadingControl : MonoBehaviour
{
	/// <summary>
	/// -1 means no target is set; OnLoadComplete puts it back to -1.
	/// </summary>
	private	int 		_CurrentLoadingLevel = -1;
	private	float 		_LoadingStartTime;
	private	float 		_CurrentLoadingProgress;
	private	LoadingArg	_LoadingArg;
	/// <summary>
	/// Extra gate checked by Update alongside streaming progress; null means streaming progress
	/// alone decides.
	/// </summary>
	private	CompleteCondition 	_CompleteCondition;
	
	/// <summary>
	/// True from the start of a load until both gates pass; a second load request returns early
	/// while it is set.
	/// </summary>
	bool LoadingNow;
	
	bool _SyncServerRequestReplied;
	bool _AskRankingReplied;
	bool _AskingMessageReplied;
	
	void OnLoadComplete()
	{
		LoadingNow 			= false;
		
		_CurrentLoadingLevel = -1;
		_CurrentLoadingProgress = 0.0f;
		_CompleteCondition = null;
		_LoadingArg = null;
		// Destroying the object means the next Instance access finds or creates another
		// controller.
		Destroy(gameObject);
	}
	
	public void LoadLevelWithLoadingBackground( int level , int loadingPage , LoadingArg args )
	{
		if(LoadingNow)
			return;
		
		LoadingNow = true;
		
		_SyncServerRequestReplied = false;
		_CurrentLoadingLevel 	= level;
		_CurrentLoadingProgress = 0.0f;
		_CompleteCondition = null;
		
		_LoadingStartTime 		= Time.time;
		_LoadingArg = args;
		
		_SyncServerRequestReplied = false;
		_AskRankingReplied = false;
		_AskingMessageReplied = false;
		
		// Has the same value as HasFacebookBinding, read once when the load starts.
		bool LoginToFacebook = true && HB_UserAccount.Instance.HasFacebookBinding;
		
		// Each case picks the completion condition. Comic, default, and Result without a binding
		// set none, so they wait only on streaming.
		switch((SceneMap)level)
		{
			case SceneMap.Comic:
				//Nothing to do!
			break;
			case SceneMap.StageSelection:
				_CompleteCondition = ()=> { return _SyncServerRequestReplied; };
				HB_UserAccount.Instance.TryToSyncServer( delegate(GameObject sender, RequestArgs a, RequestResult result) { _SyncServerRequestReplied = true; } );
			break;
			case SceneMap.Management:
				_CompleteCondition = ()=> { return _SyncServerRequestReplied; };
				HB_UserAccount.Instance.TryToSyncServer( delegate(GameObject sender, RequestArgs a, RequestResult result) 
				{ 
					_SyncServerRequestReplied = true;
					
					#region FB only !!
					if(HB_UserAccount.Instance.HasFacebookBinding == true)
					{
						// Once the sync replies and a binding exists, the condition is widened to
						// also wait for the ranking and message replies.
						_CompleteCondition = ()=> { return (_SyncServerRequestReplied && _AskRankingReplied && _AskingMessageReplied); };
						
						RankingServices.Instance.AskForRankingRecords(delegate(GameObject s1, RequestArgs a1, RequestResult r1){
							_AskRankingReplied = true;
						});
						
						MessageServices.Instance.AskForMessageRecords(delegate(GameObject s2, RequestArgs a2, RequestResult r2){
							_AskingMessageReplied = true;
						});
					}
					#endregion
				} );
				
			break;
			case SceneMap.Battle:
				#region Asyc Loading Prepared object to reduce loading height !!
				// Polls the stage factory's async preparation, started on the next line.
				_CompleteCondition = ()=> { return HB_StageFactory.Instance.AyncPreparationComplete; };
				HB_StageFactory.Instance.PrepareBattleObjectAsync();
				#endregion
			break;
			case SceneMap.Result:
				HB_StageFactory.Instance.FreeMemory();
				
				if(LoginToFacebook)
				{
					_CompleteCondition = ()=> { return (_AskRankingReplied); };
					RankingServices.Instance.AskForRankUpInfo(delegate(GameObject s1, RequestArgs a1, RequestResult r1){
						_AskRankingReplied = true;
					});
				}
			break;
			default: break;
		}
			
		// The loading scene opens now; this object stays alive through it because Awake marks it
		// DontDestroyOnLoad.
		Application.LoadLevel(loadingPage);
	}
	public void LoadLevelWithLoadingBackground( int level , int loadingPage )
	{
		LoadLevelWithLoadingBackground( level , loadingPage , null );
	}
	
	public void LoadLevelWithLoadingBackground( int level , int loadingPage , LoadingArg args , CompleteCondition completeCondition , CompleteCallBack callback)
	{
		if(LoadingNow)
			return;
		
		LoadLevelWithLoadingBackground( level , loadingPage , args);
	}
	
	bool CheckAllPageLoadedComplete()
	{
		_CurrentLoadingProgress = Application.GetStreamProgressForLevel(_CurrentLoadingLevel);
		
		// Compared exactly with 1.0f, so any partial progress such as 0.99 keeps Update waiting.
		return _CurrentLoadingProgress == 1.0f;
	}
	
	IEnumerator LoadToNextLevel_Co()
	{
		yield return new WaitForSeconds (0.5f);
		
		Application.LoadLevel(_CurrentLoadingLevel);
		// Runs after LoadLevel is requested, so the controller is torn down on its way into the
		// target scene.
		OnLoadComplete();
	}
	
	void Update()
	{
		if(!LoadingNow)
			return;
		
		bool IsAllLevelLoaded = CheckAllPageLoadedComplete();
		bool CompleteConditionSatisfied 
			= _CompleteCondition == null
				? true
				: ((_CompleteCondition != null) && (_CompleteCondition() == true));
		
		
		
		if(IsAllLevelLoaded && CompleteConditionSatisfied)
		{
			// Cleared before the coroutine starts, so later Updates during the half-second wait
			// return early and don't start it again.
			LoadingNow = false;
			StartCoroutine(LoadToNextLevel_Co());
		}
	}
	static LoadingControl _Instance;
	bool _KeepOnLoad;
	bool _ReplacePrevious = false;
	bool _Started = false;
	
	public static LoadingControl Instance
	{
		get
		{
			if(_Instance == null)
			{
				// Reuses a controller already in the scene; the next block creates one on a new
				// GameObject only if none is found.
				_Instance = GameObject.FindObjectOfType(typeof(LoadingControl)) as LoadingControl;
			}
			
			if(_Instance == null)
			{
				_Instance = (new GameObject( typeof(LoadingControl).Name )).AddComponent<LoadingControl>();
			}
			
			return _Instance;
		}
	}
	
	void InitializeSingleton()
	{
		if(_Instance == null)
		{
			_Instance = this;
		}
		else if(_Instance != this)
		{
			// _ReplacePrevious is not set true anywhere in this class, so a duplicate takes the
			// else branch and destroys its own GameObject.
			if(_ReplacePrevious)
			{
				Destroy(_Instance.gameObject);
				_Instance = this;
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
	
	void _Awake(){
		_KeepOnLoad = true;
		DontDestroyOnLoad(gameObject);
	}
	void _Start(){
		_CurrentLoadingProgress = 0.0f;
		_LoadingStartTime = Time.time;
	}
	
	void Awake(){
		InitializeSingleton();
		_Awake();
		if(_KeepOnLoad){ DontDestroyOnLoad(gameObject); }
	}
	void Start()
	{
		// Keeps _Start to one run per component.
		if(!_Started)
		{_Start();
			_Started = true;
		}
	}
}
