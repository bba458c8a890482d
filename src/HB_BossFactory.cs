using UnityEngine;

public class HB_BossFactory : MonoBehaviour {

	
	public GameObject _CurrentMold;
	public bool _KeepOnLoad;
	
	private bool _Initialized = false;
	
	// ____________________________________________________________
	// Singleton implement 
	private static HB_BossFactory _Instance = null;
	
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
			
			
			Resources.UnloadUnusedAssets();
		}
	}
	//_______________________________________________________________________
	
	// I# Public API 
	
	// create boss by id
	public GameObject CreateBoss (int id,Vector3 position)
	{
				
		// Every asset in the Boss folder is loaded to find the one whose prefix is "B" followed by
		// two digits; id 3 matches "B03".
		Object[] bossFolder = Resources.LoadAll("Boss");
		
		foreach(Object o in bossFolder)
		{
			string trimmed_name = o.name.Split('_')[0] ;
			if("B"+id.ToString("d2") == trimmed_name)
			{
				this._CurrentMold = o as GameObject;
				break;
			}
		}
		
		// Instantiate the boss
        GameObject go = Instantiate(_CurrentMold) as GameObject;
		
		go.name = _CurrentMold.name; //( after instantiation the name becomes with (clone),we need to fix that)

		go.transform.position = position;
		// The mold reference is cleared so that UnloadUnusedAssets can release the loaded boss
		// assets.
		_CurrentMold = null;
		
		Resources.UnloadUnusedAssets();
		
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
	public static HB_BossFactory Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(HB_BossFactory)) as HB_BossFactory;
			}
			
			// With no instance in the scene, the getter creates a fresh object holding this
			// component.
			if(_Instance == null)
			{
				_Instance = new GameObject(typeof(HB_BossFactory).Name).AddComponent<HB_BossFactory>();
			}
			
			return _Instance;
		}
	}
	
	private void InitializeSingleton()
    {
		// The first instance to wake stays; later copies destroy their own object.
		if(_Instance==null)
			_Instance = this;
		else if(_Instance != this)
			Destroy(gameObject);
	}
	//------------------------------------
	#endregion	
	
}
