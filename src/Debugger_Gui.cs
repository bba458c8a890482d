/*
 * Keeps an on-screen text log. AddMsg appends strings and drops the oldest beyond MsgCount, and
 * the display methods draw them as labels or buttons one message height apart. Row size is screen
 * size times the ratios, taken once in _Awake, so later resizes keep the old sizes. Awake
 * registers a single instance, which Instance finds or creates on demand.
 */
using UnityEngine;
using System.Collections;

public class Debugger_Gui : MonoBehaviour {

	public float ButtonWidthRatio = .8f;
	public float MessageHeightRatio = .05f;

	[SerializeField]
	private Rect _TopLeftRect;
	[SerializeField]
	private bool _KeepOnLoad;
	[SerializeField]
	private bool _ReplacePrevious;
	[SerializeField]
	private bool _Started;
	
	private float _MessageWidth;
	private float _MessageHeight;

	private static Debugger_Gui _Instance;
	
	
	
	public GUIStyle style = new GUIStyle();


	
	[SerializeField]
	private Vector2 _ScrollPosition = Vector2.zero ;

	public ArrayList msgList = new ArrayList();
	public int MsgShow = 5;
	public int MsgCount = 10;

	[SerializeField]
	private string _NextMsg = "test";

	/// <summary>
	/// The new rect takes the cached message width and height, not the input rect's size.
	/// </summary>
	private Rect Below( Rect rect) {

		return new Rect( rect.x, rect.y + _MessageHeight , _MessageWidth, _MessageHeight );

	}

	private Rect Right( Rect rect) {

		return new Rect( rect.x + _MessageWidth , rect.y, _MessageWidth, _MessageHeight );
		
	}

	private Rect BelowLeft( Rect rect) {

		// stacked to the left since upper right is Exit Button
		
		return new Rect( rect.x - _MessageWidth , rect.y + _MessageHeight , _MessageWidth, _MessageHeight );
		
	}

	/// <summary>
	/// GUI calls here are only valid during an OnGUI pass.
	/// </summary>
	private void DisplayMsg_ScrollView(  ArrayList msgList , int msgShow){
		
		// The viewport shows msgShow rows plus 20 pixels of padding, but the content height uses
		// the whole list, so the rest scrolls; MsgShow 5 at height 36 gives a 200-pixel view, and
		// 10 messages give 360 of content.
		float msgBoardHeight = msgShow * _MessageHeight;


		Rect viewGeometry  = new Rect (0f, 0f, _MessageWidth+20, msgBoardHeight+20);

		int displayingCount = msgList.Count;


		float scrollViewHeight = displayingCount * _MessageHeight;

		Rect scrollGeometry  = new Rect (0f, 0f, _MessageWidth, scrollViewHeight);

		
		// BeginScrollView returns the dragged position, and storing it keeps the scroll offset
		// between frames.
		_ScrollPosition = GUI.BeginScrollView (viewGeometry, _ScrollPosition, scrollGeometry);

		// add messages to the sourceView


		for( int i=0; i < msgList.Count ; i++)
		{			
			float x = 0f;
			float y = i * _MessageHeight;
			
			GUI.Label(new Rect(x,y,_MessageWidth, _MessageHeight), msgList[i].ToString(), style);

		}
		

		GUI.EndScrollView ();
		
	}
	
	private void DisplayMsg_StringArray( string[] messages ){
		// Console stuff here;
		Rect button_rect = _TopLeftRect;
		
		for( int i = 0; i < messages.Length; i++)
		{
			
			
			// Buttons start at _TopLeftRect and move down one row per message through Below.
			if( GUI.Button( button_rect , messages[i], style ) ){ // do something when clicking on the messages
				
			}
			button_rect = Below( button_rect );
			
		}

	}

	[ContextMenu("TestAddMsg")]
	private void TestAddMsg(){

		AddMsg( _NextMsg );

	}

	/// <summary>
	/// Oldest entries leave from index 0; with MsgCount 10, the 11th message removes the first, and
	/// a MsgCount of zero or less empties the list.
	/// </summary>
	public void AddMsg( string msg ){
		
		msgList.Add (msg);
		
		while( msgList.Count > MsgCount)
		{
			msgList.RemoveAt(0);
		}
		
	}


	/// <summary>
	/// With ratios .8 and .05 on a 1280x720 screen, messages are 1024 wide and 36 high.
	/// </summary>
	private void _Awake()
	{
		style.alignment = TextAnchor.MiddleLeft;
		
		// Set the font size
		style.fontSize = 12;
		
		// Set the options for the font color style
		style.normal.textColor = Color.white;
				
		// Set landscape view only
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// Set Message Geometry
		_MessageWidth = Screen.width * ButtonWidthRatio;
		_MessageHeight = Screen.height * MessageHeightRatio;
		
	
		// calculate the first message position
			
			
		_TopLeftRect = new Rect(0,0, _MessageWidth, _MessageHeight);
	}
	
	 
	private void _Start()
	{
	  
	}
	 
	
	private void Awake()
	{
	  InitializeSingleton();
	  _Awake();
	}
	
	/// <summary>
	/// The serialized _Started flag makes the DontDestroyOnLoad call and _Start run only once.
	/// </summary>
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
	 
	
	/// <summary>
	/// AddComponent runs the new component's Awake at once, so it registers itself through
	/// InitializeSingleton before the getter returns it.
	/// </summary>
	public static Debugger_Gui Instance
	{
	  get
	  {
	    if (_Instance == null)
	      _Instance = FindObjectOfType(typeof(Debugger_Gui)) as Debugger_Gui;
	    
	    if (_Instance == null)
	      _Instance = new GameObject(typeof(Debugger_Gui).Name).AddComponent<Debugger_Gui>();
	    
	    return _Instance;
	  }
	}
	 
	
	/// <summary>
	/// The first instance wins, and later ones destroy their own GameObject unless _ReplacePrevious
	/// is set, in which case the old instance's GameObject is destroyed instead.
	/// </summary>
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
