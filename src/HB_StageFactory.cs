using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one prefab per stage object kind (battle, boss and crazy-time schedulers and backgrounds)
/// for the selected stage, loads them from Resources either in one call or across several frames,
/// and hands out instances of them; if a Create method finds its prefab null, it reloads, so it
/// works even when nothing was prepared first.
/// </summary>
public class HB_StageFactory : MonoBehaviour
{
	#region [************** 设计数据区, 显示在Inspector上 **********]
	// 对象模板
	// Common
	public HB_CommonPrefabCollection	common;

	// 战斗对象
	[SerializeField]
	private GameObject					_CurrentBattleScheduler_mold = null;
	[SerializeField]
	private GameObject					_CurrentStageBackground_mold = null;

	[SerializeField]
	private GameObject					_CurrentBossScheduler_mold = null;
	[SerializeField]
	private GameObject					_CurrentBossBackground_mold = null;

	[SerializeField]
	private GameObject					_CurrentCrazyScheduler_mold = null;
	[SerializeField]
	private GameObject					_CurrentCrazyBackground_mold = null;

	// Searching Asset
	public int[]						CrazyTimeSchedulerIndex;
	#endregion
	
	#region [********************** 私有变量区 *********************]

	[SerializeField]
	private bool						_AyncPreparationComplete = false;

	[SerializeField]
	private bool						_KeepOnLoad = false;
	[SerializeField]
	private bool						_ReplacePrevious = false;
	[SerializeField]
	private bool						_Started = false;
	
	#endregion
	
	#region [******************* 属性访问器(Getters&mutators) ****************]
	public bool AyncPreparationComplete 
	{
		get { return _AyncPreparationComplete; }
	}
	
	#endregion	

	#region [***************************** 公开方法区 ***************************]

	/// <summary>
	/// Spreads the loads over several frames; PrepareBattleBackground must run before
	/// PrepareBossBackground, which falls back to the stage background it stored.
	/// </summary>
	public void PrepareBattleObjectAsync()
	{
		StartCoroutine(PrepareBattleObjectAsync_Co());
	}
	
	IEnumerator PrepareBattleObjectAsync_Co()
	{
		int main = HB_CurrentSession.Instance.MainStageSelected;
		int sub = HB_CurrentSession.Instance.SubStageSelected;

		int stage = (int)HB_CurrentSession.Instance.StageSelected;

		yield return 0.5f;
		PrepareBattleScheduler(main, sub);		yield return null;
		PrepareBattleBackground(main);			yield return null;
		PrepareBossScheduler(main);				yield return null;
		PrepareBossBackground(main);			yield return null;
		PrepareCrazyScheduler(main);			yield return null;
		PrepareCrazyTimeBackground();			yield return null;
		PrepareCommonLib();						yield return null;
		
		// Reached only after every load step, the common library included, has run.
		_AyncPreparationComplete = true;
	}
	
	/// <summary>
	/// Does the same loads as the coroutine but finishes within one call; the crazy background and
	/// crazy scheduler load in swapped order here, and neither reads the other.
	/// </summary>
	public void PrepareBattleObjectMolds()
	{
		int main = HB_CurrentSession.Instance.MainStageSelected;
		int sub = HB_CurrentSession.Instance.SubStageSelected;
		
		int stage = (int)HB_CurrentSession.Instance.StageSelected;

		PrepareBattleScheduler(main, sub);
		PrepareBattleBackground(main);
		PrepareBossScheduler (main);
		PrepareBossBackground (main);
		PrepareCrazyTimeBackground ();
		PrepareCrazyScheduler(main);
		PrepareCommonLib();
	}

	/// <summary>
	/// Unity calls this after a scene load; clearing the prefabs on these scene indices means a
	/// stale stage's prefabs are not reused, and the Create methods reload on demand.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if (level <= 6)		// BattleScene Id
		{
			FreeMemory();
		}
	}

	void PrepareCommonLib()
	{
		string path = "GlobalPrefab/CommonPrefabLib";
		GameObject comm = Resources.Load(path, typeof(GameObject)) as GameObject;
		// If no prefab exists at this path, comm is null and GetComponent throws a
		// NullReferenceException.
		common = comm.GetComponent<HB_CommonPrefabCollection>();
	}

	// 查找和设置战斗模板
	void PrepareBattleScheduler(int main, int sub)
	{
		// Main 0 gets no sub suffix; other mains append sub+1, so main 2 with sub 0 gives
		// "BattleScheduler_2_1" and main 0 gives "BattleScheduler_0".
		string path = "Stage/BattleScheduler/BattleScheduler_" + main.ToString();
		if (main != 0)
			path += "_"+(sub + 1);

		Debug.Log (path);

		_CurrentBattleScheduler_mold = Resources.Load(path, typeof(GameObject)) as GameObject;
	}
	
	void PrepareBattleBackground(int main)
	{
		// The "d2" format pads to two digits, so main 3 becomes "S03".
		string path = "Stage/Background/S" + main.ToString("d2");
		_CurrentStageBackground_mold = Resources.Load(path, typeof(GameObject)) as GameObject;
	}
	
	void PrepareBossScheduler(int main)
	{
		string path = "Stage/BossScheduler/BossScheduler_" + main.ToString();
		_CurrentBossScheduler_mold = Resources.Load(path, typeof(GameObject)) as GameObject;
	}

	void PrepareBossBackground(int main)
	{
		// Starts from the normal stage background so that a stage without its own boss background
		// still gets one; this path is not padded, so main 3 looks for "S3".
		_CurrentBossBackground_mold = _CurrentStageBackground_mold;
		string path = "Stage/BossBackground/S" + main.ToString();
		GameObject background = Resources.Load(path, typeof(GameObject)) as GameObject;
		if (background != null)
			_CurrentBossBackground_mold = background;
	}
	
	void PrepareCrazyScheduler(int main)
	{
		int index = CrazyTimeSchedulerIndex[main];
		string path = "Stage/CrazyTime/CrazyScheduler_" + index.ToString();
		_CurrentCrazyScheduler_mold = Resources.Load(path, typeof(GameObject)) as GameObject;
	}
	
	void PrepareCrazyTimeBackground()
	{
		string path = "Stage/CrazyTime/Background_Crazytime";
		// Loaded without a type filter; the as-cast yields null if the asset at this path is not a
		// GameObject.
		_CurrentCrazyBackground_mold = Resources.Load(path) as GameObject;
	}
	
	/// <summary>
	/// References are dropped before UnloadUnusedAssets so Unity can count these prefabs as unused;
	/// resetting the flag means a new preparation is needed.
	/// </summary>
	public void FreeMemory()
	{
		_CurrentBattleScheduler_mold = null;
		_CurrentStageBackground_mold = null;
		
		_CurrentBossScheduler_mold = null;
		_CurrentBossBackground_mold = null;

		_CurrentCrazyScheduler_mold = null;
		_CurrentCrazyBackground_mold = null;

		common = null;
		_AyncPreparationComplete = false;
		
		StartCoroutine(FreeMemory_Co());
	}
	
	IEnumerator FreeMemory_Co()
	{
		// UNLOAD UNUSED ASSETS
		yield return Resources.UnloadUnusedAssets();
		// Runs only once the unload operation has finished, because the coroutine resumes after
		// it.
		System.GC.Collect();
	}
	
	// 创建Stage对象的方法
	// Create Battle scheduler
	public HB_BattleScheduler_Mode4 CreateStageScheduler(int main, int sub)
	{
		int stage = (main == 0) ? 0 : (main - 1) * 3 + (sub + 1);

		// A null prefab triggers a full reload from the session's current selection, not from the
		// main and sub passed in.
		if (_CurrentBattleScheduler_mold == null)
		{
			PrepareBattleObjectMolds();
		}
		GameObject go = _CurrentBattleScheduler_mold.Instantiate(Vector3.zero);
		HB_BattleScheduler_Mode4 battle = go.GetComponent<HB_BattleScheduler_Mode4>();
		return battle;
	}
	
	public GameObject CreateStageBackground(int main)
	{
		if (_CurrentStageBackground_mold == null)
		{
			PrepareBattleObjectMolds();
		}
		GameObject copy = _CurrentStageBackground_mold.Instantiate(Vector3.zero);
		// The copy is handed to HB_HeroFollower before it is returned.
		HB_HeroFollower.Instance.AttachNormalBackground(copy);
		return copy;
	}
	
	public HB_BattleScheduler_Mode4 CreateCrazyTimeScheduler(int main)
	{
		if (_CurrentCrazyScheduler_mold == null)
		{
			// Only this one prefab is reloaded, and it uses the main argument rather than the
			// session value.
			PrepareCrazyScheduler(main);
		}
		GameObject go = Instantiate(_CurrentCrazyScheduler_mold, Vector3.zero, Quaternion.identity) as GameObject;
		HB_BattleScheduler_Mode4 battle = go.GetComponent<HB_BattleScheduler_Mode4>();
		return battle;
	}
	
	public GameObject CreateCrazyBackground()
	{
		if (_CurrentCrazyBackground_mold == null)
		{
			PrepareBattleObjectMolds();
		}
		
		GameObject copy = _CurrentCrazyBackground_mold.Instantiate(Vector3.zero);
		HB_HeroFollower.Instance.AttachCrazyBackground(copy);
		return copy;
	}
	
	public HB_BattleScheduler_Mode4 CreateBossScheduler(int main)
	{
		if (_CurrentBossScheduler_mold == null)
		{
			PrepareBattleObjectMolds();
		}
		GameObject go = _CurrentBossScheduler_mold.Instantiate(Vector3.zero);
		HB_BattleScheduler_Mode4 battle = go.GetComponent<HB_BattleScheduler_Mode4>();
		return battle;
	}
	/// <summary>
	/// This prefab may be the same one as the stage background when no boss background was found.
	/// </summary>
	public GameObject CreateBossBackground(int main)
	{
		if (_CurrentBossBackground_mold == null)
		{
			PrepareBattleObjectMolds();
		}
		GameObject copy = _CurrentBossBackground_mold.Instantiate(Vector3.zero);
		HB_HeroFollower.Instance.AttachBossBackground(copy);
		return copy;
	}

	#endregion
	
	#region [***************************** 私有及保护方法区 ***************************]
	
	void _Awake()
	{
	}

	void _Start()
	{
	}
	
	#endregion
	
	#region [************************** Singleton系统方法区 1 : Awake **************]
	void Awake()
	{
		// 通常完成Singleton的所有东西
		InitializeSingleton();
		
		_Awake();
	}
	#endregion
	
	#region [*************************** Singleton系统方法区 2 ： Start *************]
	void Start()
	{
		// The guard keeps the one-time setup from running twice; with _KeepOnLoad the factory
		// survives scene loads, which is what lets its OnLevelWasLoaded fire later.
		if (!_Started)
		{
			if (_KeepOnLoad)
			{
				DontDestroyOnLoad(this.gameObject);
			}
			
			_Start();
			_Started = true;
		}
	}
	#endregion
	
	#region [************************* Singleton系统方法区 3： 实例 ****************]
	private static HB_StageFactory _Instance;
	/// <summary>
	/// Looks for an existing factory in the scene first; failing that, it creates a GameObject and
	/// adds this component, whose Awake also registers it.
	/// </summary>
	public static HB_StageFactory Instance
	{
		get
		{
			// 查找查询实例
			if (_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(HB_StageFactory)) as HB_StageFactory;
			}
			// 查询不到的情况下, 创作一个实例
			if (_Instance == null)
			{
				_Instance = new GameObject(typeof(HB_StageFactory).Name).AddComponent<HB_StageFactory>();
			}
			// 返回实例 
			return _Instance;
		}
	}
	#endregion
	
	#region [************************* Singleton系统方法区 4： 初始化方法 ************]
	/// <summary>
	/// The first instance to wake claims the slot; a later one either destroys the earlier
	/// GameObject and takes over when _ReplacePrevious is set, or destroys its own GameObject.
	/// </summary>
	void InitializeSingleton()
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
				Destroy(this.gameObject);
			}
		}
	}
	#endregion
}
