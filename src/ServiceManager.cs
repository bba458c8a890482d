/*
 * Wraps WWW requests. RequestArgs starts the WWW as soon as it is built and keeps a display URL.
 * ServerServicesManager runs one coroutine per request: it waits for the WWW, fills a
 * RequestResult with timing, success and retry count, then calls the ServicesCallback. The latest
 * request and result stay on public fields for polling. The manager is a lazily found or created
 * singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public delegate void ServicesCallback(GameObject sender, RequestArgs args, RequestResult result);

[System.Serializable]
public class RequestArgs
{
	string _FullUrl = string.Empty;
	public WWW www;
	
	public RequestArgs(){
		
	}
	
	public RequestArgs(string url)
	{
		_FullUrl = url;
		www = new WWW(url);
	}
	
	public RequestArgs(string url, Dictionary<string, string> attributeMap){

		_FullUrl = url;
		// A null or empty map falls back to a plain WWW with no form.
		if(attributeMap != null && attributeMap.Count > 0){
			WWWForm form = new WWWForm();
			bool first = true;
	        foreach (KeyValuePair<string, string> kv in attributeMap)
	        {
	            form.AddField(kv.Key, kv.Value);
				// The fields go in the form body; this line only appends them to the display URL,
				// joined with &, for ToString and logs.
				_FullUrl += (first ? string.Empty : "&") + kv.Key + "=" + kv.Value;
				first = false;
	        }
			// A WWW given a form sends a POST.
			www = new WWW(url, form);
		}else{
			www = new WWW(url);
		}
			
	}
	public override string ToString ()
	{
		return _FullUrl;
	}
}

[System.Serializable]
public class RequestResult
{
	public WWW www; //a copy for www from RequestArgs
	public bool Success = false;
	public int Retry = 0;
	
	public float RequestTime = -1.0f;
	public float ReplyTime = -1.0f;
	
	public RequestResult()
	{ }
	
	/// <summary>
	/// For example, RequestTime 2.0 and ReplyTime 2.5 give 0.5; after a failure ReplyTime stays -1,
	/// so the value is negative.
	/// </summary>
	public float Elaspe{ get{ return ReplyTime - RequestTime; } }
}

public class ServerServicesManager : MonoBehaviour
{
	public RequestArgs _LatestRequest;
	public RequestResult _LatestResult;
	
	#region public
	/// <summary>
	/// The game server's base URL: the setting HB_SERVER where it is set, else the given default.
	/// </summary>
	public static string ServerBase(string defaultBase)
	{
		// An unset or empty variable falls back to defaultBase.
		string setting = System.Environment.GetEnvironmentVariable("HB_SERVER");
		return string.IsNullOrEmpty(setting) ? defaultBase : setting;
	}

	public void SendRequest(ServicesCallback callback, RequestArgs args)
	{
		// Uses the manager's own GameObject as sender and lets the coroutine make a fresh result.
		StartCoroutine( SendRequest_Start(callback, gameObject, args, null) );
	}
	
	[System.Obsolete("This function is obsolete")]
	public void SendRequest(ServicesCallback callback, GameObject sender, RequestArgs args, RequestResult result)
	{
		StartCoroutine( SendRequest_Start(callback, sender, args, result) );
	}
	#endregion
	
	#region private
	IEnumerator SendRequest_Start(ServicesCallback callback, GameObject sender, RequestArgs args, RequestResult result)
	{
		_LatestRequest = args;
		
		if(result == null)
			result = new RequestResult();
		_LatestResult = result;
		result.RequestTime = Time.time;
		
		// Waits one frame, then waits until the WWW finishes; a null www just yields one more
		// frame.
		yield return null;
		yield return args.www; 
				
		result.www = args.www;
		// A non-empty error means failure. Retry grows on the same result object, so passing one
		// result to repeated sends counts the failed attempts.
		if( args.www == null || !string.IsNullOrEmpty(args.www.error) )
		{  
			Debug.Log("Error in connecting to : " + (args.www == null ? args.ToString() : args.www.url) + " ; Reason" + (args.www == null ? "no WWW to send" : args.www.error));
			result.Success = false;
			result.Retry++;
		}else{
			result.Success = true;
			result.ReplyTime = Time.time;
		}
		
		// The callback runs on both success and failure and is not null-checked.
		callback(sender, args, result);
	}
	
	#endregion
	
	//////////////////////////////
	// Code for TimeBase Singletone below should be same on every script
	//////////////////////////////
	static ServerServicesManager _Instance;
	[SerializeField] bool _KeepOnLoad;
	[SerializeField] bool _ReplacePrevious;
	[SerializeField] bool _Started;
	
	public static ServerServicesManager Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = GameObject.FindObjectOfType(typeof(ServerServicesManager)) as ServerServicesManager;
			}
			
			if(_Instance == null)
			{
				_Instance = (new GameObject( typeof(ServerServicesManager).Name )).AddComponent<ServerServicesManager>();
			}
			
			return _Instance;
		}
	}
	
	void InitializeSingleton()
	{
		if(_Instance == null)
		{
			_Instance = this;
		}
		else if(_Instance != this)
		{
			if(_ReplacePrevious)
			{
				Destroy(_Instance.gameObject);
				_Instance = this;
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
	
	void _Awake(){}
	void _Start(){}
	
	void Awake(){
		InitializeSingleton();
		_Awake();
	}
	void Start()
	{
		if(!_Started)
		{
			// _KeepOnLoad is serialized, so it is set in the inspector and applied once in Start.
			if(_KeepOnLoad){ DontDestroyOnLoad(gameObject); }
			_Start();
			_Started = true;
		}
	}
}
