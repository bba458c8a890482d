/*
 * Stores four on/off settings (background music, sound effects, live messages and a first-time
 * flag) as ints in PlayerPrefs, with 1 for on and 0 for off. Each setter writes its key and saves
 * at once, and each getter returns the stored value or 1 when the key is missing, so a fresh
 * install starts with everything on. The private fields mirror the stored values for the inspector
 * and are filled by Read in Awake. Instance finds or creates the single component, which Start
 * keeps across scene loads.
 */
using UnityEngine;

using MiniJSON;

public class HB_UserPreference : MonoBehaviour
{
	[SerializeField] private int _BGM = 1, _SoundFX = 1, _LiveMessage = 1, _FirstTime = 1;
	/*1 : ON; 0 : OFF*/

	#region Save Values

	[SerializeField]
	private bool _KeepOnLoad = false;
	[SerializeField]
	private bool _ReplacePrevious = false;
	[SerializeField]
	private bool _Started = false;

	#endregion
	#region Debug Tool
	[ContextMenu("Read")]
	private void Read()
	{
		// Copies the stored values into the fields so the inspector shows them; Set writes the
		// fields back out.
		_BGM = Get_BGM();
		_SoundFX = Get_SoundFX();
		_LiveMessage = Get_LiveMessage();
		_FirstTime = Get_FirstTime();
	}

	[ContextMenu("Set")]
	private void Set()
	{
		Set_BGM(_BGM);
		Set_SoundFX(_SoundFX);
		Set_LiveMessage(_LiveMessage);
		Set_FirstTime(_FirstTime);
	}

	[ContextMenu("Reset")]
	public void Reset(){
		Set_BGM(1);
		Set_SoundFX(1);
		Set_LiveMessage(1);
		Set_FirstTime(1);
	}

	#endregion

	#region Unity Functions

	void OnDestroy()
	{
		// PlayerPrefs.Save writes pending changes to storage; it also runs on every scene load and
		// in every setter.
		PlayerPrefs.Save();
	}
	private void OnLevelWasLoaded(int level)
	{
		PlayerPrefs.Save();
	}

	private void _Awake()
	{
		_KeepOnLoad = true;
		Read();
	}
	private void _Start()
	{
		
	}

	public int Get_BGM(){
		// The key strings match the field names; renaming a key strands values already saved under
		// the old one.
		return PlayerPrefs.GetInt("_BGM", 1);
	}
	public void Set_BGM(int val){
		_BGM = val;
		PlayerPrefs.SetInt("_BGM", val);
		PlayerPrefs.Save();
	}

	public int Get_SoundFX(){
		return PlayerPrefs.GetInt("_SoundFX", 1);
	}
	public void Set_SoundFX(int val){
		_SoundFX = val;
		PlayerPrefs.SetInt("_SoundFX", val);
		PlayerPrefs.Save();
	}

	public int Get_LiveMessage(){
		return PlayerPrefs.GetInt("_LiveMessage", 1);
	}
	public void Set_LiveMessage(int val){
		_LiveMessage = val;
		PlayerPrefs.SetInt("_LiveMessage", val);
		PlayerPrefs.Save();
	}

	public int Get_FirstTime(){
		return PlayerPrefs.GetInt("_FirstTime", 1);
	}
	public void Set_FirstTime(int val){
		PlayerPrefs.SetInt("_FirstTime", val);
		PlayerPrefs.Save();
	}

	#endregion

	#region Singleton

	void Awake()
	{
		InitializeSingleton();
		_Awake();
	}

	void Start()
	{
		if (!_Started)
		{
			if (_KeepOnLoad)
				DontDestroyOnLoad(gameObject);
			_Start();
			_Started = true;
		}
	}
	private static HB_UserPreference _Instance; public static HB_UserPreference Instance
	{
		get
		{
			if (_Instance == null)
			{
				// get it from the scene
				_Instance = FindObjectOfType(typeof(HB_UserPreference)) as HB_UserPreference;
			}
			if (_Instance == null)
			{
				// couldnt find one, creating a new one
				_Instance = new GameObject(typeof(HB_UserPreference).Name).AddComponent<HB_UserPreference>();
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
			if (_ReplacePrevious)
			{
				Destroy(_Instance.gameObject);
				_Instance = this;
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
	#endregion
}
