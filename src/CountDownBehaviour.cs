using UnityEngine;

/// <summary>
/// Shows the seconds left on its label, then hides itself and calls back.
/// </summary>
public class CountDownBehaviour : MonoBehaviour {
	public delegate void CountDownCallback();
	
	CountDownCallback _Callback;
	float _TimeLeft;
	bool _Counting;
	
	public void StartCountDown(int seconds, CountDownCallback callback){
		_Callback = callback;
		_TimeLeft = seconds;
		_Counting = true;
		
		gameObject.SetActive(true);
		gameObject.SetLabel(seconds.ToString());
	}
	
	void Update(){
		if(!_Counting){ return; }
		
		_TimeLeft -= Time.deltaTime;
		if(_TimeLeft > 0){
			gameObject.SetLabel(Mathf.CeilToInt(_TimeLeft).ToString());
			return;
		}
		
		_Counting = false;
		gameObject.SetActive(false);
		if(_Callback != null){
			_Callback();
			_Callback = null;
		}
	}
}
