/*
 * Shows the latest mouse-down, hold and up positions and times from a MouseEventPublisher as a
 * column of on-screen buttons. Awake forces landscape orientation, subscribes every handler to the
 * publisher on the same GameObject, and sizes the buttons from screen fractions. The down, hold
 * and up handlers overwrite their fields from each MouseEventArg, and OnGUI redraws those fields
 * on every GUI pass; the other handlers do nothing. MouseEventArg is the event payload and formats
 * itself for logging.
 */
using UnityEngine;

[System.Serializable]
public class MouseEventArg{
	[SerializeField]
	public GameObject		CurrentObject;
	public GameObject		DraggingObject;
	public GameObject		PressingObject;
	
	public Vector3			PressPosition;
	public Vector3			ReleasePosition;
	
	public Vector3			MousePosition;
	public float			PressTime;
	public float			ReleaseTime;
	public float			EventTime;
	
	public bool				DragOut;
	
	public MouseEventType	Type;
	
	/// <summary>
	/// Builds the event type followed by object names and positions that depend on the type.
	/// MouseUp and MouseRelease add the current object at MousePosition and the dragging object at
	/// ReleasePosition. MouseDrag adds the current object and the pressing object at PressPosition.
	/// Every other type yields only the type and a semicolon.
	/// </summary>
	public override string 	ToString ()	{
		string str = string.Empty;
		
		string time	= EventTime.ToString()+" : ";
		string t = Type.ToString();

		string pos = MousePosition.ToString();
		
		// A null object contributes an empty name, so a drag over nothing reads "CurrentObject=
		// at" followed by the position.
		string current	= "CurrentObject=" + ((CurrentObject==null)?string.Empty:CurrentObject.name) + " at " + MousePosition.ToString()+";";
		string dragging	= "DraggingObject=" + ((DraggingObject==null)?string.Empty:DraggingObject.name) + " at " + ReleasePosition.ToString()+";";
		string pressing	= "PressingObject=" + ((PressingObject==null)?string.Empty:PressingObject.name) + " at " + PressPosition.ToString()+";";

	
		str = t+";";
		
		if(Type == MouseEventType.MouseUp){
			str = str + current+dragging;
		}
		
		if(Type == MouseEventType.MouseRelease){
			str = str + current+dragging;
		}

		if(Type == MouseEventType.MouseDrag){
			str = str + current+pressing;
		}
		
		return str;
	}
}

public class MouseEventDebugger : MonoBehaviour {
	public 	float 	ButtonWidthRatio		= 0.8f;
	public 	float 	ButtonHeightRatio		= 0.075f;
	public  GUIStyle style = new GUIStyle();
	
	private MouseEventPublisher	publisher;
	
	/// <summary>
	/// These values, (-1, -1, -1) with time 0, stay on screen until the first matching event
	/// arrives.
	/// </summary>
	private Vector3 			_OnMouseDown_Position		= Vector3.one *-1;
	private float 				_OnMouseDown_Time			= 0;
	
	private Vector3 			_OnMouseHold_Position		= Vector3.one *-1;
	private float 				_OnMouseHold_Time			= 0;
	
	private Vector3 			_OnMouseUp_Position			= Vector3.one *-1;
	private float 				_OnMouseUp_Time				= 0;
	
	private float 				buttonWidth;
	private float buttonHeight;

	[SerializeField]
	private Rect 				buttonRect;
	
	protected void _OnMouseDown( GameObject sender, MouseEventArg arg){		
		_OnMouseDown_Position	= arg.MousePosition;
		_OnMouseDown_Time		= arg.EventTime;
	}
	
	protected void _OnMouseHold( GameObject sender, MouseEventArg arg){
		_OnMouseHold_Position	= arg.MousePosition;
		_OnMouseHold_Time		= arg.EventTime;
	}
	
	protected void _OnMouseDrag( GameObject sender, MouseEventArg arg){
		
	}
	
	protected void _OnMouseUp( GameObject sender, MouseEventArg arg){	
		_OnMouseUp_Position		= arg.MousePosition;
		_OnMouseUp_Time			= arg.EventTime;
	}
	
	protected void _OnMouseClick( GameObject sender, MouseEventArg arg){
		if(arg.PressingObject){
		}
		if(arg.CurrentObject){
		}
		
	}
	
	protected void _OnMouseRelease( GameObject sender, MouseEventArg arg){
	}
	
	protected void _OnMouseOut( GameObject sender, MouseEventArg arg){
	}
	
	protected void _OnMouseOver( GameObject sender, MouseEventArg arg){
	}
	
	protected void _OnMouseIn( GameObject sender, MouseEventArg arg){
	}
	
	
	private Rect Below(Rect rect){
		return new Rect(rect.x, rect.y + buttonHeight, buttonWidth, buttonHeight);
	}
	
	private Rect Right(Rect rect){
		return new Rect(rect.x+buttonWidth, rect.y, buttonWidth, buttonHeight);
	}
	
	private Rect BelowLeft(Rect rect){
		return new Rect(rect.x-buttonWidth, rect.y + buttonHeight, buttonWidth, buttonHeight);
	}
	
	private void Awake(){
		Screen.orientation = ScreenOrientation.LandscapeLeft;	
		// A MouseEventPublisher must be on this same GameObject, because the subscriptions below
		// dereference the result of GetComponent.
		publisher		= 	gameObject.GetComponent<MouseEventPublisher>();
		
		publisher.OnMouseDown	+= _OnMouseDown;
		publisher.OnMouseHold	+= _OnMouseHold;
		publisher.OnMouseDrag	+= _OnMouseDrag;
		publisher.OnMouseUp	+= _OnMouseUp;
		publisher.OnMouseClick	+= _OnMouseClick;
		publisher.OnMouseRelease	+= _OnMouseRelease;
		publisher.OnMouseOut	+= _OnMouseOut;
		publisher.OnMouseOver	+= _OnMouseOver;
		publisher.OnMouseIn	+= _OnMouseIn;	
		
		// On a 1280 x 720 screen the default ratios give buttons 1024 wide and 54 high. The sizes
		// are taken only in Awake, so a later change of resolution leaves them unchanged.
		buttonWidth		= Screen.width * ButtonWidthRatio;
		buttonHeight	= Screen.height * ButtonHeightRatio;
				

		style.alignment 			= TextAnchor.MiddleLeft;
		style.fontSize 				= 12;
		style.normal.textColor 		= Color.white;
		
		buttonWidth		= Screen.width * ButtonWidthRatio;
		buttonHeight	= Screen.height * ButtonHeightRatio;
		
		buttonRect		= new Rect(0,0,buttonWidth, buttonHeight);		
	}
	
	/// <summary>
	/// Each row starts one buttonHeight below the previous one, beginning at (0, 0). The buttons
	/// only display text, and their clicks are ignored.
	/// </summary>
	void OnGUI() {
		Rect cur = buttonRect;
				
		string screen	= "Screen: " + Screen.width+" X "+Screen.height;
		if (GUI.Button(cur, screen)) {
		}
		cur = Below(cur);

		string down	= "Down: " + _OnMouseDown_Position.ToString()+ " at " + _OnMouseDown_Time.ToString();
		if (GUI.Button(cur, down)) {
		}
		cur = Below(cur);

		string hold	= "Hold: " + _OnMouseHold_Position.ToString()+ " at " + _OnMouseHold_Time.ToString();
		if (GUI.Button(cur, hold)) {
		}
		cur = Below(cur);



		string up	= "Up: " + _OnMouseUp_Position.ToString() + " at " + _OnMouseUp_Time.ToString();
		if (GUI.Button(cur, up)) {
		}
		cur = Below(cur);
	}
}
