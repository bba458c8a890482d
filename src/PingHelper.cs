/*
 * Runs one Unity Ping on its own temporary GameObject and reports through a callback whether it
 * finished before a timeout. Update polls each frame, then frees the ping and destroys the object
 * either way.
 */
using UnityEngine;

public class PingHelper : MonoBehaviour {
	private Ping _Ping;
	private float _PingStartTime;
	private float _Timeout = 5.0f;
	
	public delegate void PingCallback(bool success);
	private PingCallback _PingCallback;
	
	public static void Ping(string ip , float timeout ,  PingCallback callback){
		
		GameObject go = new GameObject("PingHelper" , typeof(PingHelper));
		PingHelper helper = go.GetComponent<PingHelper>();
		
		helper._PingStartTime = Time.time;
		helper._Ping = new Ping(ip);
		helper._Timeout = timeout;
		helper._PingCallback = callback;
	}
	
	private void Update(){
		// The timeout is checked first, so a ping finishing on the same frame the time runs out
		// counts as failure.
		if(Time.time > _PingStartTime + _Timeout){
			//ping timeout
			if(_PingCallback != null){
				_PingCallback(false);
			}
			_Ping.DestroyPing();
			Destroy(gameObject);
		}else if(_Ping.isDone){

			if(_PingCallback != null){
				_PingCallback(true);
			}
			_Ping.DestroyPing();
			Destroy(gameObject);
		}
	}
}
