using UnityEngine;

/// <summary>
/// The battle: the battle center, the battle UI (progress, shield, coins, nuts, crazy bar, pause
/// button, the pause, win and lose wizards, the UI camera), input, pause, goal and result, the
/// stage, hero and boss factories, and the singletons the scene holds (game config, level
/// parameters, character data, effects, tutorial center). The hero, its follower and the stage are
/// made by the battle center from the prefabs (start/Prefabs).
/// </summary>
public static partial class Scenes
{
	const int BattleUILayer = 5;
	const float BattleUIScale = 1f / 320f;  // 640 pixels high, seen by an orthographic camera of size 1

	static void Battle()
	{
		// The UI starts first: its start shows the crazy bar empty, then the battle center's start
		// fills it for a CrazyStart bought in the shop.
		var ui = BattleUI();
		Build.Add<HB_BattleCenter>("HB_BattleCenter");
		Build.Add<PauseResumeControl>("PauseResumeControl");
		Build.Add<HB_Goal>("HB_Goal");
		Build.Add<HB_BattleResult>("HB_BattleResult");
		Build.Add<HB_TutorialCenter>("HB_TutorialCenter");
		StageFactory();
		Build.Add<HB_HeroFactory>("HB_HeroFactory");
		Build.Add<HB_BossFactory>("HB_BossFactory");

		Build.Add<HB_GameConfig>("HB_GameConfig", null, c =>
		{
			// Every land structure after the first is placed at y = z = 0 (AttachLand), so the first
			// ones of the stage, crazy time and the boss are placed there too; x starts at 0.
			c.Land_X_Initial = 0f;
			c.Land_Y_Initial = 0f;
			c.Land_Z = 0f;
			c.Crazy_Y_Initial = 0f;
			c.Boss_Y_Initial = 0f;
		});
		Build.Add<HB_LevelParameterCenter>("HB_LevelParameterCenter");
		Build.Add<HB_CharacterDataBase>("HB_CharacterDataBase", null, db =>
		{
			for (int i = 0; i < db.CharacterDB.Length; i++)
			{
				var bouncer = (Bouncer)i;
				db.CharacterDB[i] = new HB_Character(bouncer) { AnimalType = bouncer.ToString(), AbilityDescription = bouncer + " Ability Description " };
			}
		});
		Build.Add<HB_EffectCollection>("HB_EffectCollection", null, e =>
		{
			e.CoinExplosion = Prefabs.Effect("CoinExplosion");
			e.WarningSign = Prefabs.Effect("WarningSign");
			e.Smoke = Prefabs.Effect("Smoke");
			e.CrzayLight = Prefabs.Effect("CrazyLight");
		});

		Build.Add<ControlInputManager>("ControlInputManager", null, input =>
		{
			input.UICamera = ui.GetComponentInChildren<Camera>();
			input.UILayerMask = 1 << BattleUILayer;
		});
	}

	/// <summary>
	/// The stage factory, kept through scene loads: the loading page asks it to prepare the
	/// battle's molds before the battle scene is loaded.
	/// </summary>
	static void StageFactory()
	{
		var factory = Build.Add<HB_StageFactory>("HB_StageFactory");
		Build.Field(factory, "_KeepOnLoad", true);
		// The crazy time scheduler of every main stage (0, the tutorial, to 13): the first, a run
		// longer than crazy time, but for main stage 5's, a short run to a portal.
		factory.CrazyTimeSchedulerIndex = new int[HB_GameConfig.C_NormalStageMaxIndex + 1];
		factory.CrazyTimeSchedulerIndex[5] = 1;
	}

	static HB_Battle_UI BattleUI()
	{
		var root = Build.Object("HB_Battle_UI", null, new Vector3(0, 1000, 0));
		root.transform.localScale = Vector3.one * BattleUIScale;
		root.SetActive(false);
		var ui = root.AddComponent<HB_Battle_UI>();
		var camera = Build.Add<Camera>("UICamera", root.transform);
		camera.transform.localPosition = new Vector3(0, 0, -100);
		camera.orthographicSize = 1f;

		var progress = Build.Object("Progress", root.transform, new Vector3(0, 280, 0));
		var marker = Build.Sprite("Progress_marker", progress.transform, "progress_hero");
		marker.transform.localPosition = new Vector3(-300, 0, 0);
		ui._ProgressDisplay = marker.AddComponent<ProgressDisplay>();
		ui._ProgressDisplay.InitPos = Build.Object("InitPos", progress.transform, new Vector3(-300, 0, 0)).transform;
		ui._ProgressDisplay.TargetPos = Build.Object("TargetPos", progress.transform, new Vector3(300, 0, 0)).transform;
		ui._ProgressDisplay._CurrentAppoarch = Build.Object("Approach", progress.transform, new Vector3(-300, 0, 0)).transform;
		Build.Sprite("Progress_bar", progress.transform, "progress_bar");

		ui.Shield_text = Build.Label("Shield_text", root.transform);
		ui.Shield_text.transform.localPosition = new Vector3(-400, 280, 0);
		ui.Coin_text = Build.Label("Coin_text", root.transform);
		ui.Coin_text.transform.localPosition = new Vector3(-400, 240, 0);
		ui.Nut_text = Build.Label("Nut_text", root.transform);
		ui.Nut_text.transform.localPosition = new Vector3(-400, 200, 0);
		var bar = Build.Object("CrazyBar", root.transform, new Vector3(0, -280, 0));
		bar.AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 405, 105);
		Build.Sprite("CrazyBar_fill", bar.transform, "crazy_bar");
		ui.CrazyBarControl = bar.AddComponent<HB_BarControl>();

		ui.Pause_btn = Build.Button("Pause_btn", root.transform);
		ui.Pause_btn.transform.localPosition = new Vector3(420, 260, 0);
		ui.Pause_btn.GetComponent<BoxCollider>().size = new Vector3(80, 80, 1);

		var pause = Build.Object("Pause_wizard", root.transform);
		pause.SetActive(false);
		var pauseWizard = pause.AddComponent<HB_Pause_Wizard>();
		Build.Sprite("Title_sprite", pause.transform, "title_pause");
		pauseWizard.Continue_btn = Build.Button("Continue_btn", pause.transform);
		pauseWizard.Restart_btn = Build.Button("Restart_btn", pause.transform);
		pauseWizard.Restart_btn.transform.localPosition = new Vector3(0, -100, 0);
		pauseWizard.Main_btn = Build.Button("Main_btn", pause.transform);
		pauseWizard.Main_btn.transform.localPosition = new Vector3(0, -200, 0);
		ui.Pause_wizard = pauseWizard;
		ui.Win_wizard = GameEndWizard("Win_wizard", root.transform, true);
		ui.Lose_wizard = GameEndWizard("Lose_wizard", root.transform, false);

		foreach (var t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = BattleUILayer;
		root.SetActive(true);
		return ui;
	}

	/// <summary>The win or lose wizard: score, best score, stars and coins, and its three buttons.</summary>
	static HB_GameEnd_Wizard GameEndWizard(string name, Transform parent, bool win)
	{
		var go = Build.Object(name, parent);
		go.SetActive(false);
		var wizard = go.AddComponent<HB_GameEnd_Wizard>();
		wizard.WinLose = win;
		Build.Sprite("Title_sprite", go.transform, win ? "title_win" : "title_lose");
		wizard.Score_text = Build.Label("Score_text", go.transform);
		wizard.BestScore_text = Build.Label("BestScore_text", go.transform);
		wizard.Star_text = Build.Label("Star_text", go.transform);
		wizard.Coin_text = Build.Label("Coin_text", go.transform);
		wizard.Main_btn = Build.Button("Main_btn", go.transform);
		wizard.Main_btn.transform.localPosition = new Vector3(-200, -200, 0);
		wizard.Retry_btn = Build.Button("Retry_btn", go.transform);
		wizard.Retry_btn.transform.localPosition = new Vector3(0, -200, 0);
		wizard.Go_btn = Build.Button("Go_btn", go.transform);
		wizard.Go_btn.transform.localPosition = new Vector3(200, -200, 0);
		return wizard;
	}
}
