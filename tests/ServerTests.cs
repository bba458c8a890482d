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
}
