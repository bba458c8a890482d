/*
 * Template for the per-class singleton pattern. Instance finds or creates the single component,
 * gated by two static switches. InitializeSingleton in Awake keeps the first instance, or replaces
 * it when _ReplacePrevious is set, destroying the other GameObject.
 */
using UnityEngine;

public class SingletonTemplate : MonoBehaviour {
	static SingletonTemplate _Instance;
	
	bool _KeepOnLoad;
	bool _ReplacePrevious;
	bool _Started;
	
	static bool _TryToFindIfNotExists = true;
	static bool _TryToCreateIfNotExists = true;
	
	public static SingletonTemplate Instance
	{
		get
		{
			// Both switches start true, so this getter acts like the other singletons' getters
			// until they are changed.
			if(_Instance == null && _TryToFindIfNotExists)
			{
				_Instance = GameObject.FindObjectOfType(typeof(SingletonTemplate)) as SingletonTemplate;
			}
			
			if(_Instance == null && _TryToCreateIfNotExists)
			{
				_Instance = (new GameObject( typeof(SingletonTemplate).Name )).AddComponent<SingletonTemplate>();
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
	
	void _Awake(){}
	void _Start(){}
	
	void Awake(){
		InitializeSingleton();
		_Awake();
		if(_KeepOnLoad){ DontDestroyOnLoad(gameObject); }
	}
	void Start()
	{
		if(!_Started)
		{_Start();
			_Started = true;
		}
	}
}
