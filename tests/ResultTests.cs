using System;
using UnityEngine;
using Xunit;

public class ResultTests : Play
{
	/// <summary>Logs in with Facebook from the main menu, so that the result screen offers Share.</summary>
	void LogInWithFacebook()
	{
		ToMainMenu();
		Environment.SetEnvironmentVariable("HB_FB_USER", "1001");
		Run("click Connect_btn");
		Reach(SceneMap.Comic);
	}

	/// <summary>The state a won battle's end wizard leaves, then its Main button's way to the result.</summary>
	static void EndBattle(int previousBest, int score, int oldLevel, int newLevel, Bouncer? unlocked, int eggs)
	{
		HB_CurrentSession.Instance.StageSelected = Stage.s012;
		var result = HB_BattleResult.Instance;
		result.PreviousBestScore = previousBest;
		result.CurrentScore = score;
		result.OldPlayerLevel = oldLevel;
		result.NewPlayerLevel = newLevel;
		result.BouncerToUnlock = unlocked;
		result.EggEarn = eggs;
		result.SceneToGoAfterComplete = (int)SceneMap.StageSelection;
		LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Result, (int)SceneMap.Loading);
	}

	[Fact]
	public void ResultPhasesNewRecordUnlockAndLevelUpEachShareThenGoOnToStageSelection()
	{
		LogInWithFacebook();
		EndBattle(100, 2500, 1, 3, Bouncer.Sneaky, 10);
		Reach(SceneMap.Result);
		Run("frames 2");
		Assert.True(Visible("NewRecord_wizard"));
		Assert.False(Visible("Loading"));
		Assert.Equal("2,500", Label("NewScore_text"));
		Assert.False(Visible("Ok_btn"));

		Run("click Share_btn");
		Assert.Contains("FB.Feed to '': New Record - Yay! I have broken a new record", Log);
		Assert.Contains("2400 points more", Log);
		Assert.False(Visible("Share_btn"));
		Run("click Ok_btn");
		Assert.True(Visible("NewRecord_wizard"));  // OK answers a second after sharing
		Run("wait 1", "click Ok_btn");
		Assert.False(Visible("NewRecord_wizard"));
		Assert.True(Visible("Unlock_wizard"));
		Assert.Equal("img_mouse", Game.FindVisible("UnlockChar_sprite").GetComponent<UISprite>().spriteName);

		Run("click Share_btn", "wait 1", "click Ok_btn");
		Assert.Contains("FB.Feed to '': Unlocked Bouncer - Yeah! I have unlocked Sneaky", Log);
		Assert.Contains("fbicons/01.png", Log);
		Assert.True(Visible("LevelUp_wizard"));
		Assert.Equal("3", Label("LevelNumber_text"));
		Assert.Equal("+2", Label("StarIncrement_text"));
		Assert.Equal("+10", Label("EggIncrement_text"));

		Run("click Share_btn", "wait 1", "click Ok_btn");
		Assert.Contains("FB.Feed to '': Level Up - Yeah! I have raised to level 3", Log);
		Reach(SceneMap.StageSelection);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayersDataAndSettingsSurviveQuittingAndStartingAgain()
	{
		LogInWithFacebook();
		Run("click Skip_btn");
		Reach(SceneMap.StageSelection);
		Run("quit");

		Game.Boot();
		ToMainMenu();
		Assert.Equal("1001", HB_UserAccount.Instance.data.FacebookID);
		Assert.False(Visible("Connect_btn"));
		Run("click PlayNow_btn");
		Reach(SceneMap.StageSelection);
		Assert.Empty(Engine.Errors);
	}
}
