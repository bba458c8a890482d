using System;
using UnityEngine;
using Xunit;

/// <summary>Facebook connect and the game server (the stand-in that Play points the setting at).</summary>
public class ServerTests : Play
{
	[Fact]
	public void ConnectLogsInTheSetUserSavesItsIdHidesConnectAndGoesOn()
	{
		Environment.SetEnvironmentVariable("HB_FB_USER", "1001");
		ToMainMenu();
		Run("click Connect_btn");
		Assert.True(FB.IsLoggedIn);
		Assert.False(Visible("Connect_btn"));
		Reach(SceneMap.Comic);
		Assert.Equal("1001", PlayerPrefsSerializer.Load<UserData>("UserData").FacebookID);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ConnectWithNoUserOpensTheErrorWizard()
	{
		ToMainMenu();
		Run("click Connect_btn", "frames 2");
		Assert.False(FB.IsLoggedIn);
		Assert.True(Visible("Error_wizard"));
		Assert.Null(HB_UserAccount.Instance.data.FacebookID);
		Assert.Equal("MainMenu", Game.SceneName);
	}

	/// <summary>A returning player (the comic seen) goes from the main menu to stage selection.</summary>
	void ToStageSelection()
	{
		HB_UserPreference.Instance.Set_FirstTime(0);
		Run("click PlayNow_btn");
		Reach(SceneMap.StageSelection);
		Run("frames 2");
	}

	[Fact]
	public void EnteringStageSelectionSyncsANewPlayerGetsAnIdAndNewerServerDataComesBack()
	{
		ToMainMenu();
		ToStageSelection();
		int id = HB_UserAccount.Instance.data.PlayerID;
		Assert.True(id > 0);

		// The same player syncs later from another device, with more coins.
		var other = HB_UserAccount.Instance.data.ToDictionary();
		other["lastActionTime"] = DateTime.UtcNow.AddMinutes(5).ToString("yyyy-MM-dd HH:mm:ss");
		var tokens = (System.Collections.Generic.List<int>)other["ownToken"];
		tokens[(int)Token.Coin] += 5000;
		Post("action", "sync", "json", MiniJSON.Json.Serialize(other));

		Run("click Back_btn");
		Reach(SceneMap.MainMenu);
		Run("frames 2");
		ToStageSelection();
		Assert.Equal(tokens[(int)Token.Coin], HB_UserAccount.Instance.data.numberOfCoins());
		Assert.Equal(id, HB_UserAccount.Instance.data.PlayerID);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABetterScoreThanAFriendsShowsTheRankUpOnTheResultScreen()
	{
		Environment.SetEnvironmentVariable("HB_FB_USER", "1001");
		ToMainMenu();
		Run("click Connect_btn");
		Reach(SceneMap.Comic);
		Friend("2002", Stage.s012, 1000, Bouncer.Sneaky);

		// What a won battle on 1-2 leaves for the result screen.
		HB_CurrentSession.Instance.StageSelected = Stage.s012;
		HB_CurrentSession.Instance.StageToShare = "1-2";
		HB_BattleResult.Instance.PreviousBestScore = -1;
		HB_BattleResult.Instance.CurrentScore = 1500;
		HB_BattleResult.Instance.SceneToGoAfterComplete = (int)SceneMap.StageSelection;
		LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Result, (int)SceneMap.Loading);
		Reach(SceneMap.Result);
		Run("frames 2", "click NoThanks_btn");
		Assert.True(Visible("Rankup_wizard"));
		string Row(string record, string label) => Game.FindVisible(record).transform.Find(label).GetComponent<UILabel>().text;
		Assert.Equal("1", Row("MyRecord", "Rank_text"));
		Assert.Equal("1,500", Row("MyRecord", "PlayerScore_text"));
		Assert.Equal("2", Row("OtherRecord", "Rank_text"));
		Assert.Equal("2002", Row("OtherRecord", "PlayerName_text"));
		Assert.Equal("1,000", Row("OtherRecord", "PlayerScore_text"));

		Run("click Share_btn");
		Assert.Contains("FB.Feed to '2002': Ranking Change - 2002, I have beaten your score at level 1-2!\nI got 1500 points...500 points more", Log);
		Assert.Empty(Engine.Errors);
	}
}
