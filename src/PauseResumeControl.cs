using UnityEngine;
using System.Collections;

/// <summary>
/// Times come from Time.time; ElapseTime is ResumeTime minus PauseTime, e.g. pause at 10.0 and
/// resume at 13.5 gives 3.5.
/// </summary>
public class PauseResumeArgs
{
	public float PauseTime;
	public float ResumeTime;
	public float ElapseTime;
	
	public PauseResumeArgs(float pause, float resume, float elapse){
		PauseTime = pause;
		ResumeTime = resume;
		ElapseTime = elapse;
	}
}

/// <summary>
/// Global pause flag with events; listeners use ElapseTime to shift their own timers past the
/// paused span.
/// </summary>
public sealed class PauseResumeControl : MonoBehaviour {
	
	public event PauseEventHandler OnPause;
	public event ResumeEventHandler OnResume;
	
	[SerializeField] bool _Paused;
	public bool Paused{ get{ return _Paused; } }
	
	ResumeCondition _ResumeCondition;
	
	float _PauseTime;
	float _ResumeTime;
	
	void Update()
	{
		// Polled every frame; the condition is cleared before Resume so it fires only once.
		if(_Paused && _ResumeCondition != null)
		{
			if(_ResumeCondition())
			{
				_ResumeCondition = null;
				Resume();
			}
		}
	}

	/// <summary>
	/// Resumes after a certain delay.
	/// </summary>
	/// <param name='delay'> Delay. </param>
	/// <param name='coAction'> fired before the delay starts, do prepare here. </param>
	public void DelayResume(float delay , Resume_CoAction coAction)
	{
		StartCoroutine(Resume_Co(delay, coAction));
	}
	
	IEnumerator Resume_Co(float delay , Resume_CoAction coAction)
	{
		// Runs at once, before the wait; if coAction is null this throws and no resume happens.
		coAction();
		yield return new WaitForSeconds(delay);
		Resume();
	}
	
	/// <summary>
	/// Pauses the system and set the criteria for resume.
	/// </summary>
	/// <param name='_resumeCondition'>_resume condition.</param>
	public void PauseConditional(ResumeCondition _resumeCondition){
		_Paused = true;
		_PauseTime = Time.time;
		_ResumeCondition = _resumeCondition;
		
		if(OnPause != null){
			OnPause.Invoke();
		}
		
		
	}
	
	/// <summary>
	/// Pause This instance.
	/// </summary>
	public void Pause(){
		_Paused = true;
		_PauseTime = Time.time;
		
		if(OnPause != null){
			OnPause.Invoke();
		}
	}
	
	/// <summary>
	/// Not guarded by _Paused, so a resume without a prior pause uses a stale or zero _PauseTime.
	/// </summary>
	public void Resume(){
		_Paused = false;
		_ResumeTime = Time.time;
		
		float elapseTime = _ResumeTime - _PauseTime;
		
		Debug.Log("Elapse Time : " + elapseTime.ToString());
		
		PauseResumeArgs resumeArgs = new PauseResumeArgs(_PauseTime, _ResumeTime, elapseTime);

		
		if(OnResume != null){
			OnResume.Invoke(resumeArgs);
		}
	}
	
	void OnApplicationPause(bool pauseStatus){
		
	}
	
	void OnApplicationFocus(bool focusStatus){
	}
	
	
	//////////////////////////////
	// Code for TimeBase Singletone below should be same on every script
	//////////////////////////////
	static PauseResumeControl _Instance;
	[SerializeField] bool _KeepOnLoad;
	[SerializeField] bool _ReplacePrevious;
	[SerializeField] bool _Started;
	
	/// <summary>
	/// Action run when a delayed resume starts.
	/// </summary>
	public delegate void Resume_CoAction();
	
	public static PauseResumeControl Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = GameObject.FindObjectOfType(typeof(PauseResumeControl)) as PauseResumeControl;
			}
			
			if(_Instance == null)
			{
				_Instance = (new GameObject( typeof(PauseResumeControl).Name )).AddComponent<PauseResumeControl>();
			}
			
			return _Instance;
		}
	}
	
	/// <summary>
	/// Removes a destroyed listener's handlers from the control where there is one; none is made
	/// for it, as in a scene's teardown the control may already be gone.
	/// </summary>
	public static void RemoveHandlers(PauseEventHandler onPause, ResumeEventHandler onResume)
	{
		if(_Instance != null)
		{
			_Instance.OnPause -= onPause;
			_Instance.OnResume -= onResume;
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
			// Unlike LoadingControl, survival across loads depends on the serialized _KeepOnLoad
			// and takes effect in Start, not Awake.
			if(_KeepOnLoad){ DontDestroyOnLoad(gameObject); }
			_Start();
			_Started = true;
		}
	}
}

/// <summary>
/// Sample pattern: register for both events in Start and skip Update while paused.
/// </summary>
internal class IPausableEmaple {
	
	protected virtual void Start(){
		RegPausableEvent();
	}

	protected virtual void Update () {
		if(PauseResumeControl.Instance.Paused){ return; }
	}
	
	public void RegPausableEvent(){
		PauseResumeControl.Instance.OnPause += new PauseEventHandler(OnPause);
		PauseResumeControl.Instance.OnResume += new ResumeEventHandler(OnResume);
	}
	
	public void OnPause(){
		//Your "Pausable" Implement Here.
	}
	
	public void OnResume(PauseResumeArgs args){
		float suspendTime = args.ElapseTime;
		//Your "Resume Implement Here.
	}
}
