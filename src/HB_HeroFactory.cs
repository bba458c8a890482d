using UnityEngine;

public class HB_HeroFactory : MonoBehaviour 
{
	public GameObject _CurrentMold;
	public GameObject HeroFollowerMold;
	public bool _KeepOnLoad;
	
	
	private bool _Initialized = false;
	
	// ____________________________________________________________
	// Singleton implement 
	private static HB_HeroFactory _Instance = null;
	
	// Use this for initialization
	void Initialize () 
	{
		#region. init container
		
		#endregion
		
	}
	 
	void OnLevelWasLoaded(int level)
	{
		//OnLevelWasLoaded is called when a new level is loaded
		if(level <= 6 )
		{
			// then we need to restore
			this._CurrentMold=null;
			this.HeroFollowerMold=null;
			
			Resources.UnloadUnusedAssets();
		}
	}
	//_______________________________________________________________________
	
	// I# Public API 
	
	// create hero by id
	public GameObject CreateHero (int id,Vector3 position,bool immuneAtStart,bool isRespawnedLife)
	{
		// The follower prefab is reloaded on each call, since a scene load of index 6 or less
		// clears it.
		HeroFollowerMold = Resources.Load("GlobalPrefab/HeroFollower") as GameObject;
				
		// A hero prefab is matched by the prefix "C" followed by two digits; id 7 matches "C07".
		Object[] charFolder = Resources.LoadAll("Character");
		
		foreach(Object o in charFolder)
		{
			string trimmed_name = o.name.Split('_')[0] ;
			if("C"+id.ToString("d2") == trimmed_name)
			{
				this._CurrentMold = o as GameObject;
				break;
			}
		}
		
		// Instantiate the hero
        GameObject go = Instantiate(_CurrentMold) as GameObject;
		
		go.name = _CurrentMold.name; //( after instantiation the name becomes with (clone),we need to fix that)

		go.transform.position = position;

		// fix tthere life is not 3 after return 
		if(!isRespawnedLife)
		{
			GameObject hero_follower = Instantiate(HeroFollowerMold) as GameObject;
		}
		
		float dx = HB_GameConfig.Instance.HeroFollower_dx;
		float dy = HB_GameConfig.Instance.HeroFollower_Dy;
		
		// This uses HB_HeroFollower.Instance, which must exist already or be the follower created
		// just above.
		HB_HeroFollower.Instance.StartFollowHeroAtFixedHeight(go,dx,dy  );
		// The follower is marked not to persist, so it is lost at the next scene load.
		HB_HeroFollower.Instance._KeepOnLoad = false;

		
		if(immuneAtStart)
		{
			// This requires an HB_HeroCenter on the hero prefab's root object.
			go.GetComponent<HB_HeroCenter>().StartImmuneMode(null,HB_LevelParameterCenter.Instance.AppliedParamter.Immune_Duration);
		}
		
		return go;
	}
	
	// ____________________________________________
	
	#region Inner Function 
	//________________________________________________________________________
	// I# Monobehaviour callback 
	void Awake()
	{
		InitializeSingleton();
		
	}
	
	// Use this for initialization
	void Start () 
	{
		if(_KeepOnLoad)
		{
			DontDestroyOnLoad(gameObject);
		}
		
		if(!_Initialized)
		{
			Initialize();
			_Initialized = true;
		}
		
	}
	//..................................
	// singleton 
	public static HB_HeroFactory Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(HB_HeroFactory)) as HB_HeroFactory;
			}
			
			if(_Instance == null)
			{
				_Instance = new GameObject(typeof(HB_HeroFactory).Name).AddComponent<HB_HeroFactory>();
			}
			
			return _Instance;
		}
	}
	
	private void InitializeSingleton()
    {
		if(_Instance==null)
			_Instance = this;
		else if(_Instance != this)
			Destroy(gameObject);
	}
	//------------------------------------
	#endregion	
}
