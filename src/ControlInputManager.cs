using UnityEngine;

// Only one instance will exist in a single scene, and it exist permanently. 
public class ControlInputManager : MonoBehaviour {	
	#region Control Dependent
	public 	bool 		LockControl;
	#endregion
	#region Layer of UICamera
	public 	Camera		UICamera;
	public 	LayerMask	UILayerMask;
	#endregion
	// Reference to the single instance
	private static ControlInputManager _Instance;
	#region Public Method
	// For DemoStage Only. Will Ignore the NGUI button layer.
	public bool	CheckJumpInputInTutorial() {
		// Unlike CheckJumpInput, ignores LockControl and never checks the pause button.
		bool jumpKeyDown = Input.GetButtonDown("Jump") ;
		foreach ( Touch touch in Input.touches ) {
			if (touch.phase == TouchPhase.Began){ 
				jumpKeyDown = true; 
			}                
		}
		return jumpKeyDown;
	}
	
	public bool CheckJumpInput ()
	{	
		if(LockControl) { return false; }
		
		// Mouse clicks are not counted here, only the Jump button and new touches.
		bool jumpKeyDown = Input.GetButtonDown("Jump");
		
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) { jumpKeyDown = true; }                
		}
		
		return jumpKeyDown;
	}
	
	public bool CheckJumpInputWithoutHittingPauseButton ()
	{	
		if(LockControl) { return false; }
		
		bool jumpKeyDown = Input.GetButtonDown("Jump");
		// Starts off-screen so no position exists until a click or touch sets one.
		var CurrentMousePosition    = Vector3.one * -1f;
		
		if (Input.GetMouseButtonDown(0))  {
			jumpKeyDown = true;
			CurrentMousePosition    = Input.mousePosition;
			// A press on the pause button cancels the jump even if the Jump key was also pressed
			// this frame.
			if(CheckMousePositionHitPauseBtn(CurrentMousePosition)) { jumpKeyDown = false; }
		}
		
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began){ 
				jumpKeyDown = true;
				CurrentMousePosition    = touch.position;
				// Touches are checked in order and each overwrites the result, so the last new
				// touch decides: a pause tap after a game tap cancels the jump.
				if(CheckMousePositionHitPauseBtn(CurrentMousePosition)) { jumpKeyDown = false; }
			}                
		}
		
		return jumpKeyDown;
	}
	private bool CheckMousePositionHitPauseBtn(Vector3 _CurrentMousePosition)
	{
		var result = false;
		var PosNear = this.UICamera.ScreenToWorldPoint(new Vector3(_CurrentMousePosition.x, _CurrentMousePosition.y, 0));
		RaycastHit hit_info;		
		
		var dir  		= this.UICamera.transform.forward;
		var disFar     	= this.UICamera.farClipPlane;		
		// Starts a full far-clip distance behind the near point and casts twice that distance, so
		// UI colliders on either side of the camera plane are hit.
		var start 		= PosNear - dir * disFar;		
		Debug.DrawLine(start, PosNear + dir * disFar, Color.red );
		Physics.Raycast(start, dir , out hit_info, disFar*2, UILayerMask);
		
		if ( hit_info.collider == null ) { return false; }
				
		// Matches only a collider named exactly "Pause_btn".
		var hitpauseBtn = ( hit_info.collider.name== "Pause_btn" );		
		
		if( hitpauseBtn ) { result = true; }	// Stop Jump			
		
		return result;
	}
	
	#endregion
	#region EggMethod
	void _Awake()
	{
	}
	void _Start()
	{
	}
	#endregion
	#region Unity Interface
	void Awake ()
	{
		InitializeSingleton();
		_Awake();
	}
	
	[SerializeField]
	bool _Started;
    void Start()
    {
		if (!_Started) {
			
			// KeepOnLoad: Object Independency
	        if ( _KeepOnLoad ){DontDestroyOnLoad(gameObject);}
			
			_Start ();
			
			_Started = true;
		}
	}
	#endregion
	#region Singleton Routine
	public static ControlInputManager Instance {
		get	{
			// Check if we've a reference yet
			if ( _Instance == null ) {
				_Instance = FindObjectOfType(typeof(ControlInputManager)) as ControlInputManager;			
			}
			if ( _Instance == null ) {
				_Instance = new GameObject(typeof(ControlInputManager).Name).AddComponent<ControlInputManager>();
			}
			return _Instance;
		}
	}
	// Controlled Singleton Setup
	[SerializeField]
	private	bool		_KeepOnLoad;
	[SerializeField]
	private	bool		_ReplacePrevious;
	
	void InitializeSingleton ()
	{
		if( _Instance == null ) {
			_Instance = this;
		}
		// we already had an instance
		else if( _Instance != this ) {
			// we just ignore a second instance
			if ( !_ReplacePrevious ) { Destroy (gameObject); }
			// we replace the existing singleton, to refresh the system setting.
			else					 { 	
				Destroy (_Instance.gameObject); 
				// This is a bit tricky. Since the object is named its Type name, with keepOnLoad. GameObject.Find can still find the object here.
				_Instance = this; 
			}
		}	
	}
	#endregion
}
