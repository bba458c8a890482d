/*
 * Drives the fade with a small state machine. Start switches to FadeOut, and Update moves alpha by
 * fadeSpeed per second. modifyMaterial clamps alpha, turns FadeOut into FadeWaiting at 0, and
 * loads the TapToStart scene once FadeIn pushes alpha past 1.
 */
using UnityEngine;

/// <summary>
/// Fades a quad from opaque to clear, waits, then fades back and loads the tap-to-start scene.
/// </summary>
public class SplashScreen : MonoBehaviour {
	
	private enum FadeStatus{
		Paused,
		FadeOut,
		FadeWaiting,
		FadeIn
	}
	
	public Texture2D black;
	/// <summary>
	/// At 0.3 per second, a full fade from 1 to 0 or back takes about 3.3 seconds.
	/// </summary>
	public float fadeSpeed = 0.3f;
	public float waitTime = 0.5f;
	
	private float alpha = 1.0f;
	public bool waitForInput;
	private FadeStatus status = FadeStatus.FadeIn;
	private float timeFadingInFinished;
	private Rect blackTexturePos = new Rect ();
	
	public Transform blackQuad;
		
	// Use this for initialization
	void Awake () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	void Start () {
		status = FadeStatus.FadeOut;
		
		blackTexturePos.x = 0.0f;
		blackTexturePos.y = 0.0f;
		
		blackTexturePos.width = Screen.width;
		blackTexturePos.height = Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		switch (status){
		case FadeStatus.FadeIn:
			alpha += fadeSpeed * Time.deltaTime;
			break;
		case FadeStatus.FadeOut:
			alpha += -fadeSpeed * Time.deltaTime;
			break;
		case FadeStatus.FadeWaiting:
			// && binds tighter than ||: either the wait time has passed while input isn't
			// required, or any key is held while it is.
			if (!waitForInput && Time.time >= timeFadingInFinished + waitTime || 
			waitForInput && Input.anyKey){
				status = FadeStatus.FadeIn;
			}
			break;
		}
		
		modifyMaterial();
	
	}
	
	
	void modifyMaterial(){
		if (alpha < 0.0f){
			status = FadeStatus.FadeWaiting;
			timeFadingInFinished = Time.time;
			alpha = 0.0f;
		}
		
		
		// Only FadeIn raises alpha, so this is reached only after the wait ends.
		if (alpha > 1.0f){
			alpha = 1.0f;
			Application.LoadLevel((int)SceneMap.TapToStart);
		}
		
		Color c = blackQuad.renderer.material.color;
		c.a = alpha;
		blackQuad.renderer.material.color = c;
	}
}
