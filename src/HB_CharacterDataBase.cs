/*
 * Holds one HB_Character per index up to C_CharacterCount, filling them through ResetAllData when
 * the array is null or empty. It uses the same first-instance-wins singleton and Instance lookup
 * as the other managers, and it always persists across scene loads.
 */
using UnityEngine;

public class HB_CharacterDataBase : MonoBehaviour {


	/// <summary>
	/// Entries start as null; only serialized data or ResetAllData fills them.
	/// </summary>
	public HB_Character[] CharacterDB = new HB_Character[HB_GameConfig.C_CharacterCount];

	[SerializeField]
	private bool _KeepOnLoad;
	[SerializeField]
	private bool _ReplacePrevious;
	[SerializeField]
	private bool _Started;
	
	
	
	private static HB_CharacterDataBase _Instance;

	[ContextMenu("ResetAllData")]
	private void ResetAllData(){

		CharacterDB = new HB_Character[HB_GameConfig.C_CharacterCount];

		for( int i=0; i < HB_GameConfig.C_CharacterCount; i++)
		{

			// Index i is cast to Bouncer, so entry 2 holds (Bouncer)2 with that enum name followed
			// by " Ability Description ".
			CharacterDB[i] = new HB_Character( (Bouncer)i);

			CharacterDB[i]._Bouncer = (Bouncer)i;
			CharacterDB[i].AbilityDescription = ((Bouncer)i).ToString() + " Ability Description ";

		}

	}

	private void _Awake()
	{


		// This is set before Start reads it, so the inspector value is overridden and
		// DontDestroyOnLoad always runs.
		_KeepOnLoad = true;


		if( CharacterDB == null || CharacterDB.Length==0 )
		   ResetAllData ();


	}
	 
	private void _Start()
	{
	  
	}
	  
	
	private void Awake()
	{
	  InitializeSingleton();
	  _Awake();
	}
	
	private void Start()
	{
	  if (!_Started)
	  {
	    if (_KeepOnLoad)
	      DontDestroyOnLoad(gameObject);
	    _Start();
	    _Started = true;
	  }
	}
	 
	
	public static HB_CharacterDataBase Instance
	{
	  get
	  {
	    if (_Instance == null)
	      _Instance = FindObjectOfType(typeof(HB_CharacterDataBase)) as HB_CharacterDataBase;
	    
	    if (_Instance == null)
	      _Instance = new GameObject(typeof(HB_CharacterDataBase).Name).AddComponent<HB_CharacterDataBase>();
	    
	    return _Instance;
	  }
	}
	 
	
	private void InitializeSingleton()
	{
	 
	  if (_Instance == null)
	  {
	    _Instance = this;
	    return;
	  }
	  
	  if (_Instance != this)
	  {
	    if (_ReplacePrevious)
	    {
	      Destroy(_Instance.gameObject);
	      _Instance = this;
	    }
	    else
	      Destroy(gameObject);
	  }
	}
}
