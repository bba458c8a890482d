using UnityEngine;

/// <summary>
/// HB network effect collection.
/// </summary>
public class HB_EffectCollection:MonoBehaviour 
{
	//______________________________
	// I# Asset 
	public GameObject CoinExplosion;
	public GameObject WarningSign;
	public GameObject Smoke;
	
	// included automatically when getting character
	public GameObject CrzayLight;
	
	//______________________________
	// I# Container 
	[SerializeField] private bool _KeepOnLoad;
	[SerializeField] private bool _ReplacePrevious;
	
	/// <summary>
	///  Fail safe , to make sure that 
	///   _Start function only execute once
	///   because Singleton is kind of contamination 
    /// </summary>
	[SerializeField] private bool _Started;
	
	#region. singleton settup
	// --------------------------
	// singleton 
	private static HB_EffectCollection _Instance = null;
	
	private void _Awake()
	{
		// _KeepOnLoad is forced true at every wake, so the inspector value has no effect.
		this._KeepOnLoad = true;
	}
	
	private void _Start()
	{
		
	}
	
	void Awake()
	{
		InitializeSingleton();
		
		_Awake();
	}
	
	// Use this for initialization
	void Start () 
	{
		// _Started is serialized, so an instance saved with it set to true skips this block.
		if(!_Started)
		{
			if(_KeepOnLoad)
			{
				// other wise , when start game level , this will be destroyed 
				DontDestroyOnLoad(gameObject);
			}
			
			_Start();
			
			_Started = true;
		}
	}
	
	public static HB_EffectCollection Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(HB_EffectCollection)) as HB_EffectCollection;
			}
			
			if(_Instance == null)
			{
				_Instance = new GameObject(typeof(HB_EffectCollection).Name).AddComponent<HB_EffectCollection>();
			}
			
			return _Instance;
		}
	}
	
	private void InitializeSingleton()
    {
		if(_Instance==null)
			_Instance = this;
		else if(_Instance != this)
		{
			// When _ReplacePrevious is set on the newer copy, the older instance is destroyed and
			// the newer one becomes current.
			if(_ReplacePrevious)
			{
				// destroy old , and then replace instance with current 
				Destroy(_Instance.gameObject);
				_Instance = this;
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
	//...................................................
	#endregion. singleton settup.
	
}
