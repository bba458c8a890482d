/*
 * Tracks progress toward a level goal in two ways. UpdateGoalProgressPercentage accumulates
 * percentage increments and raises OnProgressChanged or OnGoalComplete. UpdateGoalProgress
 * compares a travelled distance against _TrackLength, drives the battle UI's progress bar, and
 * raises OnGoalComplete once the length is reached. Both share _Complete, so the completion event
 * fires once, whichever path gets there first. SetTarget sets the length that distance is measured
 * against. The component is a singleton through Instance; it survives scene loads only when
 * _KeepOnLoad is set.
 */
using UnityEngine;
using System;

/// <summary>
/// Event payload holding a progress value and whether the goal is done.
/// </summary>
public class GoalEventArg:EventArgs
{
    public bool Complete;
    public float Progress;
    
    public GoalEventArg(float progress, bool complete)
    {
        this.Complete = complete;
        this.Progress = progress;
    }
}

public sealed class HB_Goal : MonoBehaviour {

	[SerializeField]
	private float _TrackLength = 50f;
	
	
	[SerializeField]
	private bool _Complete;
	
	public bool Complete
	{
		get {return _Complete;}
	}
	
	[SerializeField]
	private float _Progress;
	
	[SerializeField]
	private float _CurrentProgress;
	
	public float Progress
	{
	    get{return _Progress;}
	}
	
	public event GoalEventHandler OnProgressChanged;
	public event GoalEventHandler OnGoalComplete;
	
	
	public void UpdateGoalProgressPercentage(float increment)
	{
	    if(this._Complete == true)
	    {return;}
	    
	    // Completion is decided on the uncapped sum. For example, 90 + 15 completes: progress is
	    // clamped to 100 and then cleared to 0, and the event is always sent with 100 and true.
	    bool willComplete = this._Progress+increment >= 100;
	    this._Progress = Mathf.Min(this._Progress + increment, 100);
		
		GoalEventArg goalArg = new GoalEventArg(this._Progress, willComplete);
		
		if(willComplete == true)
		{
		    this._Complete = willComplete;
		    
		    _CurrentProgress = 0;
		    _Progress = 0;

		    if(this.OnGoalComplete!= null)
		    {
		        this.OnGoalComplete(new GoalEventArg(100, true));
		    }
		}
		else if( this.OnProgressChanged != null)
		{
		   this.OnProgressChanged(goalArg);
		}
	}
	
	public void UpdateGoalProgress(float distanceTravelled)
	{
		_CurrentProgress = distanceTravelled;
		
		bool hasCompleted = _CurrentProgress >= _TrackLength;
		// The track fraction is clamped to 1 for the UI; 25 of 50 gives 0.5. The bar keeps
		// updating even after completion.
		float progressToDisplayInPercentage = _CurrentProgress / _TrackLength;
		
		if(progressToDisplayInPercentage >=1.0f)
		{
			progressToDisplayInPercentage = 1.0f;
		}
		
		HB_Battle_UI.Instance.SetProgress(progressToDisplayInPercentage);
		
		// OnGoalComplete fires once, on the first call at or past the track length.
		if(hasCompleted == true && _Complete == false)
		{
			_Complete = hasCompleted;
			if(this.OnGoalComplete!= null)
			{
			    this.OnGoalComplete(new GoalEventArg(100, true));
			}
		}
	}
	
	public void SetTarget(float trackLength)
	{
	    this._TrackLength = trackLength;
	}
	
    //--------------------------------
    public bool _KeepOnLoad;
    private void Initialize() { }

    private bool _Initialized;

    private static HB_Goal _Instance;
    //--------------------------------
    void Awake()
    {
        InitializeSingleton();
    }
    //--------------------------------
    void Start()
    {   
        if(_KeepOnLoad == true)
        { DontDestroyOnLoad(gameObject); }

        if(_Initialized == false)
        {
            Initialize();
            _Initialized = true;
        }
    }

    public static HB_Goal Instance
    {
        get
        {
            //check if the instance has really been initiated
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(HB_Goal)) 
                    as HB_Goal;
            }

            if (_Instance == null)
            {
                GameObject go = new GameObject(
                        typeof(HB_Goal).Name);
                _Instance = go.AddComponent<HB_Goal>();
            }

            return (_Instance);
        }

    }

    // check the instance to avoid duplication
    private void InitializeSingleton()
    {
        // Unlike the other singletons here, a newcomer never replaces the existing instance; it
        // destroys itself instead.
        if(_Instance == null) { _Instance = this; }
        else if(_Instance != this) { Destroy(gameObject); }
    }
}
