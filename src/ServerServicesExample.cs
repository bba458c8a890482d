/*
 * Shows two ways to read a server reply. One is the callback given to the obsolete SendRequest
 * overload in Awake. The other is polling in Update, which here only logs once.
 */
using UnityEngine;

public class ServerServicesExample : MonoBehaviour {
	RequestArgs arg = new RequestArgs();
	RequestResult ret = new RequestResult();
	bool _ResultProcess;
	
	void Awake(){
		ServerServicesManager.Instance.SendRequest(RequestCallback_example, gameObject, arg, ret);
	}
	
	void Start () {
		
	}

	void Update () {
		if( !_ResultProcess)
		{
			Debug.Log("Option B : polling RequestResult.Finish on Update to check");
			_ResultProcess = true;
		}
	}
	
	void RequestCallback_example(object sender, RequestArgs args, RequestResult result)
	{
		Debug.Log("Option A : use RequestCallback");
		Debug.Log("result.Valid = " + result.Success);
		// ReplyTime keeps its initial -1 when a request fails, so this difference is meaningful
		// only when Success is true.
		float timeSpent = result.ReplyTime - result.RequestTime;
		Debug.Log("TimeSpent = " + timeSpent);
	}
}
