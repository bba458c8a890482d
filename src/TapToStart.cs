using UnityEngine;

/// <summary>
/// Any tap or click stops the menu music and loads the main menu behind the loading page.
/// </summary>
public class TapToStart : MonoBehaviour {

	public int         LevelToLoad              = 1;

	private bool TapDetected()
	{
		return Input.GetMouseButtonDown(0); 
	}

	void Awake () {
	
	}
	
	void Start () {
		AudioManager audio = AudioManager.Instance;
		
		audio.PlayMusic(audio.Menu_Audio, true);
	}
	
	void Update () {
		if (TapDetected()) {
			AudioManager.Instance.StopMusic();
			LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.MainMenu , (int)SceneMap.Loading , null);
		}
		
	}
}
