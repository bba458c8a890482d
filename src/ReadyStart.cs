using UnityEngine;

/// <summary>
/// Ready start. Attach to the "animation sprite" which play the ready go animation.
/// </summary>
public class ReadyStart : MonoBehaviour {
	public delegate void ReadyStartCallback();
	
	ReadyStartCallback _Callback;
	
	/// <summary>
	/// Shows the parent object, which holds the sprite, and forces the animation to play even when
	/// culled.
	/// </summary>
	public void StartReadyAnimation(ReadyStartCallback callback){

		_Callback = callback;
		
		transform.parent.gameObject.SetActive(true);
		
		animation.cullingType = AnimationCullingType.AlwaysAnimate;
		animation.enabled = true;
		
		animation.Play();
	}
	/// <summary>
	/// Expected as an animation event at the clip end; the callback is cleared so it fires only
	/// once.
	/// </summary>
	void OnAnimComplte(){
		
		transform.parent.gameObject.SetActive(false);
		if(_Callback != null){
			_Callback();
			_Callback = null;
		}
		
		return;
	}
}
