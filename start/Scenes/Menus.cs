using System.Linq;
using UnityEngine;

/// <summary>The splash screen, tap to start, the main menu and the loading page.</summary>
public static partial class Scenes
{
	static void FlashScreen()
	{
		// The session, the server requests, the messages and the sounds (placeholder clips) live on through every scene.
		Build.Field(Build.Add<HB_CurrentSession>("HB_CurrentSession"), "_KeepOnLoad", true);
		Build.Field(Build.Add<ServerServicesManager>("ServerServicesManager"), "_KeepOnLoad", true);
		Build.Field(Build.Add<MessageServices>("MessageServices"), "_KeepOnLoad", true);
		var audio = Build.Add<AudioManager>("AudioManager");
		foreach (var clip in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			clip.SetValue(audio, Build.Clip(clip.Name));
		var quad = Build.Object("BlackQuad");
		quad.AddComponent<MeshRenderer>().material.color = Color.black;
		Build.Add<SplashScreen>("SplashScreen", null, s =>
		{
			s.black = Build.Texture("black");
			s.blackQuad = quad.transform;
		});
		// The stage factory lives on from here: the loading page asks it for the battle's molds.
		StageFactory();
	}

	static void TapToStart()
	{
		var ui = Build.Object("TapToStart");
		Build.Sprite("TapToStart_sprite", ui.transform, "tap_to_start");
		ui.AddComponent<TapToStart>().LevelToLoad = (int)SceneMap.MainMenu;
	}

	static void MainMenu()
	{
		var root = Build.Object("MainMenu_UI");
		root.SetActive(false);
		var menu = root.AddComponent<MainMenu_UI>();
		menu.PlayNow_btn = Build.Button("PlayNow_btn", root.transform);
		menu.PlayNow_btn.transform.localPosition = new Vector3(-150, -200, 0);
		menu.Connect_btn = Build.Button("Connect_btn", root.transform);
		menu.Connect_btn.transform.localPosition = new Vector3(150, -200, 0);
		menu.Info_wizard = Wizards.Info("Info_wizard", root.transform);
		menu.Error_wizard = Wizards.Plain("Error_wizard", root.transform, "title_error");
		root.SetActive(true);
	}

	static void Loading()
	{
		var ui = Build.Add<HB_LoadingUI>("HB_LoadingUI");
		ui.LoadingMsg_text = Build.Label("LoadingMsg_text", ui.transform, "Loading...");
	}
}
