/*
 * Debug helper that, each time it is enabled, sets current and max life on HB_BattleResult to 9,
 * and through its context menu turns every HB_Gap collider solid. It shares the singleton pattern
 * where the first instance survives and later copies destroy themselves unless _ReplacePrevious is
 * set.
 */
using UnityEngine;

public class LifeCheater : MonoBehaviour {

	
	[SerializeField]
	private bool _KeepOnLoad;
	[SerializeField]
	private bool _ReplacePrevious;
	[SerializeField]
	private bool _Started;
	
	
	
	private static LifeCheater _Instance;

	private void OnEnable(){

		// OnEnable runs again on every re-enable, so life is restored to 9 each time.
		HB_BattleResult.Instance.SetCurrentLife(9);

		HB_BattleResult.Instance.SetMaxLife(9);


	}

	[ContextMenu("FillGap")]
	public void FillGap(){

		// FindObjectsOfType returns only active loaded objects, so gaps that are inactive are left
		// unchanged.
		Object[] gaps = GameObject.FindObjectsOfType( typeof(HB_Gap) );

		foreach( Object objGap in gaps)
		{
			HB_Gap gap = objGap as HB_Gap;

			// Turning off isTrigger makes the gap block bodies instead of only reporting overlaps.
			gap.collider.isTrigger = false;


		}


	}
	
	
	
	
	private void _Awake()
	{
	  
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
	 
	
	public static LifeCheater Instance
	{
	  get
	  {
	    if (_Instance == null)
	      _Instance = FindObjectOfType(typeof(LifeCheater)) as LifeCheater;
	    
	    if (_Instance == null)
	      _Instance = new GameObject(typeof(LifeCheater).Name).AddComponent<LifeCheater>();
	    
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
