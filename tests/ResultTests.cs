using System;
using UnityEngine;
using Xunit;

/// <summary>The end of a won battle, the result screen's phases, and what a new start keeps.</summary>
public class ResultTests : Play
{
	static UserData Data => HB_UserAccount.Instance.data;

	/// <summary>Logs in with Facebook from the main menu (so that the result screen offers Share);
	/// a first run goes on to the comic.</summary>
	void LogInWithFacebook()
	{
		ToMainMenu();
		Environment.SetEnvironmentVariable("HB_FB_USER", "1001");
		Run("click Connect_btn");
		Reach(SceneMap.Comic);
	}

	/// <summary>Plays stage 1-3 (its boss track too) to the win, with stage 1-3 open and 95
	/// experience from earlier play, opening the battle as management does.</summary>
	void WinStage13()
	{
		Data.winStage(Stage.s012);
		Data.addExp(95);
		HB_CurrentSession.Instance.MainStageSelected = 1;
		HB_CurrentSession.Instance.SubStageSelected = 2;
		LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Battle, (int)SceneMap.Loading);
		Reach(SceneMap.Battle);
		Run("wait 8", "tap", "wait 0.4", "tap", "wait 4.1", "tap", "wait 10.4", "tap", "wait 11");  // over the boss's shot; the flower fells it
		Assert.True(Visible("Win_wizard"));
	}

	[Fact]
	public void AWonBattlesRewardsThenTheResultPhasesNewRecordUnlockAndLevelUpEachSharedThenStageSelection()
	{
		LogInWithFacebook();
		WinStage13();
		Assert.Equal(("6,840", "6,840", "6", "16"), (Label("Score_text"), Label("BestScore_text"), Label("Star_text"), Label("Win_wizard/Coin_text")));
		Assert.Equal(16, Data.numberOfCoins());
		Assert.Equal(6840, Data.highScoreOfStage(Stage.s013));
		Assert.Equal(Stage.s021, Data.LatestStage);
		Assert.Equal(1, Data.LevelNumber);  // 95 + 6 experience passes the 100 of level 1
		Assert.Equal(5, Data.numberOfEggs());
		Assert.Equal(1, Data.levelOfBouncer(Bouncer.Sneaky));

		Run("click Main_btn");
		Reach(SceneMap.Result);
		Run("frames 2");
		Assert.True(Visible("NewRecord_wizard"));
		Assert.False(Visible("Loading"));
		Assert.Equal("6,840", Label("NewScore_text"));
		Assert.False(Visible("Ok_btn"));

		Run("click Share_btn");
		Assert.Contains("FB.Feed to '': New Record - Yay! I have broken a new record at level 1-3", Log);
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
		Assert.Equal(("1", "+1", "+5"), (Label("LevelNumber_text"), Label("StarIncrement_text"), Label("EggIncrement_text")));

		Run("click Share_btn", "wait 1", "click Ok_btn");
		Assert.Contains("FB.Feed to '': Level Up - Yeah! I have raised to level 1", Log);
		Reach(SceneMap.StageSelection);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayersDataAndSettingsSurviveQuittingAndStartingAgain()
	{
		LogInWithFacebook();
		Run("click Skip_btn");
		Reach(SceneMap.StageSelection);
		WinStage13();
		string lastAction = Data.LastActionTime;
		Run("quit");

		Game.Boot();
		ToMainMenu();
		Assert.Equal("1001", Data.FacebookID);
		Assert.Equal(lastAction, Data.LastActionTime);
		Assert.Equal((16, 5, 1), (Data.numberOfCoins(), Data.numberOfEggs(), Data.LevelNumber));
		Assert.Equal(6840, Data.highScoreOfStage(Stage.s013));
		Assert.Equal(Stage.s021, Data.LatestStage);
		Assert.Equal(1, Data.levelOfBouncer(Bouncer.Sneaky));
		Assert.False(Visible("Connect_btn"));
		Run("click PlayNow_btn");  // the comic was seen: straight to stage selection
		Reach(SceneMap.StageSelection);
		Assert.Empty(Engine.Errors);
	}
}
