/*
 * Gives components an empty virtual handler for each mouse event, each taking the sending
 * GameObject and a MouseEventArg, so that a subclass overrides only the events it needs.
 */
using UnityEngine;

public class MouseEventListener : MonoBehaviour {
	public virtual void _OnMouseDown( GameObject sender, MouseEventArg arg){
		
	}
	
	public virtual void _OnMouseHold( GameObject sender, MouseEventArg arg){
	
	}
	
	public virtual void _OnMouseDrag( GameObject sender, MouseEventArg arg){
	
	}
	
	public virtual void _OnMouseUp( GameObject sender, MouseEventArg arg){
	
	}
	
	public virtual void _OnMouseClick( GameObject sender, MouseEventArg arg){
	
	}
	
	public virtual void _OnMouseRelease( GameObject sender, MouseEventArg arg){
	
	}
	
	public virtual void _OnMouseOut( GameObject sender, MouseEventArg arg){
	
	}
	
	public virtual void _OnMouseOver( GameObject sender, MouseEventArg arg){
	
	}
	
	public virtual void _OnMouseIn( GameObject sender, MouseEventArg arg){
	
	}		
}
