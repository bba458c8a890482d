/*
 * Keeps one persistent audio object that owns all game sound: a looping music source, a button
 * source and a fixed ring of effect sources, all added in Awake to the same GameObject. Awake
 * first settles which instance survives, then rebuilds the sources. Start runs once: it marks the
 * object to outlive scene loads and applies the saved music and effect preferences. Callers reach
 * it through Instance and pass the public clip fields into PlayMusic or PlaySoundEffect. Pause and
 * resume events from PauseResumeControl act only on the music source.
 */
using UnityEngine;

// Only one instance will exist in a single scene, and it exist permanently. 
public sealed class AudioManager : MonoBehaviour {
	/// <summary>
	/// These volumes are applied when music or effects are enabled; disabling sets the sources to 0
	/// and leaves these values unchanged.
	/// </summary>
	public	float		MusicVolumn		= 0.25f;
	public	float		EffectVolumn	= 0.25f;
	
	// Reference to the single instance
	private static AudioManager _Instance;
	
	public	AudioClip 	Menu_Audio;
	public	AudioClip 	InGameMusic_Audio;
	public	AudioClip 	BattleMusic_Audio;
	public	AudioClip 	CrazyTime_Audio;
	public	AudioClip	LoseGame_Audio;
	public	AudioClip	WinGame_Audio;
	public	AudioClip 	Button_SoundEffect;
	public	AudioClip 	UseHeart_SoundEffect;
	public	AudioClip 	Transform_SoundEffect;
	public	AudioClip 	HeroJump_SoundEffect;
	public	AudioClip 	GetHit_SoundEffect;
	public	AudioClip 	DragonFlame_SoundEffect;
	public	AudioClip 	JumpOverMonsters_SoundEffect;
	public	AudioClip 	Rocket_SoundEffect;
	public	AudioClip 	MonsterStep_SoundEffect;
	public	AudioClip 	ScissorMonster_SoundEffect;
	public	AudioClip 	ElectronicCarrot_SoundEffect;
	public	AudioClip 	Warning_SoundEffect;
	public	AudioClip 	PowerUp_SoundEffect;
	public	AudioClip 	CollectItem_SoundEffect;
	public	AudioClip 	CollectCoin_SoundEffect;
	
	/// <summary>
	/// This sets the size of the effect ring. It is read only in _Awake to build
	/// _AudioSources_effect, so the modulo in PlaySoundEffect assumes it still equals that array's
	/// length.
	/// </summary>
	public 	int			_SoundEffectSourceCount	= 7;
	
	[SerializeField]
	private int			_SoundEffectIndex;
	
	private AudioSource		_NguiButtonSource;
	private AudioSource		_AudioSource_bg;
	[SerializeField]
	private AudioSource[]	_AudioSources_effect;
	private bool			_BlockSoundEffect;
	private bool			_SoundEffectEnable;
	
	// Controlling Flags
	///For OnLevelWasLoader etc...
	[SerializeField]
	private	bool	_KeepOnLoad;
	[SerializeField]
	private	bool	_ReplacePrevious;
	
	[SerializeField]
    private bool _Started = false;
	#region Public Method
	public void	PlayMusic(AudioClip clip, bool isLoop)
	{
		_AudioSource_bg.loop 	= isLoop;
		_AudioSource_bg.clip 	= clip;
		_AudioSource_bg.Play();
	}	
	public void StopMusic()
	{
		_AudioSource_bg.Stop();
	}
	
	public void	PlaySoundEffect(AudioClip clip)
	{
		if(_BlockSoundEffect){ return; }
		
		// Round robin: the slot advances before playing. With the default of 7 and an index of 0,
		// the first call uses slot 1, then 2 through 6, then 0. An eighth overlapping effect stops
		// whatever the reused slot was still playing.
		_SoundEffectIndex = (_SoundEffectIndex+1) % _SoundEffectSourceCount;
		_AudioSources_effect[_SoundEffectIndex].Stop();
		_AudioSources_effect[_SoundEffectIndex].clip = clip;
		_AudioSources_effect[_SoundEffectIndex].Play();
	}
	public AudioSource	PlaySoundEffectSeparated(AudioClip clip, bool loop)
	{
		// This gets its own AudioSource outside the ring, so PlaySoundEffect never cuts it off and
		// SetBlockEffect does not stop it. Its volume follows the enable flag only at call time.
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;	source.loop = loop;	source.volume = _SoundEffectEnable? EffectVolumn : 0;
		source.Play();
		
		// The first delegate is the condition and the second the follow-up: the added component is
		// destroyed once it stops playing. For a looping clip, that condition turns true only
		// after the caller stops the returned source.
		WaitHandle.WaitFor(
			delegate () {// Wait until the clip ended.
				return !source.isPlaying;
			},
			delegate () { // Then Destroy the attached AudioSource.
				Destroy(source);
			}
		);
		return source;
	}
	
	public void SetMusicEnable(bool enable)
	{
		// Muting by volume leaves the music source playing, so re-enabling continues at the
		// current position instead of restarting.
		if ( enable ) 	{_AudioSource_bg.volume = MusicVolumn;}
		else			{_AudioSource_bg.volume = 0;}
	}
	
	public void SetSoundEffectEnable(bool enable)
	{
		_SoundEffectEnable = enable;
		// When effects are off, the button source is disabled as well as silenced.
		_NguiButtonSource.volume = enable? EffectVolumn : 0;
		_NguiButtonSource.enabled = enable;
		for (int i = 0; i < _AudioSources_effect.Length; i++){
			AudioSource source = _AudioSources_effect[i];
			if ( _SoundEffectEnable ) {source.volume = EffectVolumn;}
			else			  {source.volume = 0;}
		}
	}
	
	public void	SetBlockEffect(bool block)
	{
		_BlockSoundEffect = block;
	}
	#endregion
	#region Callback
	// Debugging..
	void Update () {
		if(_NguiButtonSource.isPlaying){
			Debug.Log("_NguiButtonSource.isPlaying");
		}
	}
	#endregion
	// OnPause
	public void OnPause()
	{
		_AudioSource_bg.Pause();
	}
	// OnResume
	public void OnResume(PauseResumeArgs args)
	{
		_AudioSource_bg.Play();
	}
	public void RegPausableEvent()
	{
		PauseResumeControl.Instance.OnPause  += OnPause;
		PauseResumeControl.Instance.OnResume += OnResume;
	}
	#region Unity Interface
	/// <summary>
	/// This runs after every scene load. Because the object persists, it subscribes OnPause and
	/// OnResume again to whatever PauseResumeControl.Instance returns at that point, the same way
	/// RegPausableEvent does.
	/// </summary>
	void OnLevelWasLoaded( int level )
	{
		PauseResumeControl.Instance.OnPause  += OnPause;
		PauseResumeControl.Instance.OnResume += OnResume;
	}
	#endregion
	#region Egg Method
	private	void	_Awake ()
	{
        // Forced on, so Start calls DontDestroyOnLoad whatever the serialized value was.
        _KeepOnLoad = true; // Singleton Preference (Level Independency)

        // Remove any possible AudioSource (in case this gameObject is reused)
        foreach ( AudioSource source in GetComponents<AudioSource>()) {
            Destroy(source);
        }
        // Force the existence of AudioListner
        AudioListener listener = gameObject.GetComponent<AudioListener>();
        if ( listener == null ) { gameObject.AddComponent<AudioListener>(); }
        
        // Sources are created in this order: button, music, then _SoundEffectSourceCount effect
        // sources. A count of 0 leaves an empty array, and the modulo in PlaySoundEffect then
        // throws.
        _NguiButtonSource = SetUpNguiButtonSource();
        _AudioSource_bg = SetUpMusicSource();
        _AudioSources_effect = new AudioSource[_SoundEffectSourceCount];
        for (int i = 0; i < _SoundEffectSourceCount; i++) {
            _AudioSources_effect[i] = SetUpEffectSource();
        }
    }
    AudioSource SetUpNguiButtonSource()
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.volume = MusicVolumn;
        source.loop = false;
        return source;
    }

    AudioSource SetUpMusicSource()
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.volume = MusicVolumn;
        source.loop = true;
        return source;
    }
    AudioSource SetUpEffectSource()
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.volume = EffectVolumn;
        source.loop = false;
        return source;
    }
    private	void	_Start ()
    {
        // Only a stored value of 1 counts as on; any other value turns that channel off.
        bool IsMusicOn = ( HB_UserPreference.Instance.Get_BGM() == 1 );
        bool IsSFXOn = ( HB_UserPreference.Instance.Get_SoundFX() == 1 );
        SetMusicEnable(IsMusicOn);
        SetSoundEffectEnable(IsSFXOn);
    }
	#endregion
	#region Unity Interface	
	void Awake ()
	{
		// The singleton check runs before the sources are built. An instance that was just told to
		// destroy itself still builds its sources here, because Destroy takes effect later in the
		// frame.
		InitializeSingleton();
		_Awake();
	}
    void Start()
    {
		// This guard makes the persistence call and the preference loading happen once per object.
		if (!_Started) {
			// KeepOnLoad: Object Independency
	        if ( _KeepOnLoad ){DontDestroyOnLoad(gameObject);}
			
			_Start ();
			_Started = true;
		}
	}
	#endregion
	#region Singleton Routine
	public static AudioManager Instance {
		get	{
			// Check if we've a reference yet
			if ( _Instance == null ) {
				// Lookup order is the cached field, then any AudioManager already loaded, then a
				// new GameObject named after the type. Adding the component runs Awake, which sets
				// _Instance before this assignment repeats it.
				_Instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;			
			}
			if ( _Instance == null ) {
				_Instance = new GameObject(typeof(AudioManager).Name).AddComponent<AudioManager>();
			}
			return _Instance;
		}
	}	
	// Controlled Singleton Setup
	void InitializeSingleton ()
	{
		// The first instance claims the slot. A later one destroys its own GameObject, or, when
		// _ReplacePrevious is set, destroys the existing instance's GameObject and takes its
		// place.
		if( _Instance == null ) {
			_Instance = this;
		}
		// we already had an instance
		else if( _Instance != this ) {
			// we just ignore a second instance
			if ( !_ReplacePrevious ) { Destroy (gameObject); }
			// we replace the existing singleton, to refresh the system setting.
			else					 { 	
				Destroy (_Instance.gameObject); 
				// This is a bit tricky. Since the object is named its Type name, with keepOnLoad. GameObject.Find can still find the object here.
				_Instance = this; 
			}
		}	
	}
	#endregion
}
