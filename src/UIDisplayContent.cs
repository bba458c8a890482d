/*
 * Serializable text records for characters and shop power-ups, stored in arrays on a MonoBehaviour
 * that acts as a scene singleton reached through Instance.
 */
using UnityEngine;

[System.Serializable]
public class CharacterDisplayContent
{
	public string Name;
	public string Animal;
	public string[] CharacterAbility;
}

[System.Serializable]
public class ShopPowerUpDisplayContent
{
	public string Name;
	public string Descriptions;
}

public class UIDisplayContent : MonoBehaviour 
{
	/// <summary>
	/// Both arrays start empty rather than null, so looping over them before anything is assigned
	/// simply does nothing.
	/// </summary>
	public CharacterDisplayContent[] CharacterDisplayContents = new CharacterDisplayContent[0];
	public ShopPowerUpDisplayContent[] ShopPowerUpDisplayContents = new ShopPowerUpDisplayContent[0];

	#region Standard Singleton iherited from MonoBehavior
	[SerializeField]
	private bool _KeepOnLoad;
	[SerializeField]
	private bool _ReplacePrevious;
	[SerializeField]
	private bool _Started;
	private static UIDisplayContent _Instance;
	/// <summary>
	/// Returns the cached instance, otherwise the first one found in the scene, otherwise a new
	/// GameObject carrying the component.
	/// </summary>
	public static UIDisplayContent Instance
	{
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType(typeof(UIDisplayContent)) as UIDisplayContent;
			}
			
			if (_Instance == null) {
				_Instance = new GameObject(typeof(UIDisplayContent).Name).AddComponent<UIDisplayContent>();
			}
			
			return _Instance;
		}
	}
	/// <summary>
	/// When a second instance wakes up, it destroys the registered instance's GameObject and takes
	/// its place if _ReplacePrevious is set; otherwise it destroys its own GameObject.
	/// </summary>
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

	private void _Awake()
	{
	}

	private void _Start()
	{
	}

	#region struct allocation
	[ContextMenu("Setup")]
	private void Setup()
	{
	}
	#endregion
	
	private void Awake()        { InitializeSingleton();                                     _Awake();               }
	/// <summary>
	/// _Started limits the start work to one run. With _KeepOnLoad set, the object survives scene
	/// loads.
	/// </summary>
	private void Start()        { if (!_Started) { if (_KeepOnLoad) DontDestroyOnLoad(gameObject);   _Start(); _Started = true; } }
}
