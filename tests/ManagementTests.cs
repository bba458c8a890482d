using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagementTests : Play
{
	static UserData Data => HB_UserAccount.Instance.data;

	/// <summary>From the main menu, as a player who has played the tutorial: stage selection, then 1-1.</summary>
	void ToManagement()
	{
		Data.winStage(Stage.s003);
		HB_UserPreference.Instance.Set_FirstTime(0);
		Run("click PlayNow_btn");
		Reach(SceneMap.StageSelection);
		Run("frames 2", "click SubStage_1_btn");
		Reach(SceneMap.Management);
		Run("frames 2");
	}

	/// <summary>The next heart is due at the given time (the clock moved while the game was closed).</summary>
	static void NextHeartAt(DateTime time)
	{
		typeof(UserData).GetField("nextHeartTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Data, time);
		Data.Save();
	}

	static int Hearts => Enumerable.Range(1, 5).Count(i => Game.FindVisible("Heart_" + i + "_sprite") != null);

	[Fact]
	public void TopBarAndHeartsShowTheAccountHeartsComeBackEveryFifteenMinutesAndStartUsesOne()
	{
		ToMainMenu();
		Data.addCoins(12345);
		Data.getEggsOnLevelUp(3);
		Data.addExp(157);  // level 1, and 57 of the 114 toward level 2
		for (int i = 0; i < 4; i++) Data.useHeart();
		NextHeartAt(DateTime.UtcNow.AddMinutes(-30.5));  // due half an hour ago, then closed
		Run("quit");
		Game.Boot();
		ToMainMenu();
		ToManagement();

		Assert.Equal(new[] { "12,345", "15", "1", "50%" }, new[] { "Coin_text", "Egg_text", "Level_text", "Percent_text" }.Select(Label));
		Assert.Equal(4, Hearts);
		Assert.StartsWith("14:", Label("HeartTime_text"));

		for (int i = 0; i < 4; i++) Data.useHeart();
		Run("click Start_btn", "click Start_btn");
		Assert.Equal("You have no enough heart", Label("Message_text"));
		Run("click Ok_btn");
		Assert.Equal(0, Hearts);

		NextHeartAt(DateTime.UtcNow.AddSeconds(-1));  // a quarter of an hour has passed
		Run("frames 2");
		Assert.Equal(1, Hearts);
		Assert.True(HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame);
		Run("click Start_btn");
		Assert.Equal(0, Data.numberOfHearts());
		Assert.False(HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame);
		Assert.Equal("Loading", Game.SceneName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APowerUpSelectedShowsItsPriceIsBoughtWithCoinsNotWithoutAndIsUsedInTheNextGame()
	{
		ToMainMenu();
		Data.addCoins(1500);
		ToManagement();
		Run("click Start_btn");
		Assert.Equal(new[] { "Life Saver", "1000" }, new[] { "PowerupName_text", "PowerupPrice_text" }.Select(Label));

		Run("click CoinsDouble_btn");
		Assert.Equal(new[] { "Silver Coins", "1500" }, new[] { "PowerupName_text", "PowerupPrice_text" }.Select(Label));
		Run("click Buy_btn", "click Buy_btn");  // the second is refused: no coins left
		Assert.Equal("0", Label("Coin_text"));
		Assert.Equal("1", Label("CoinsDouble_btn/Label"));
		Assert.Equal(1, Data.numberOfPowerupItems(ShopPowerUpType.CoinsDouble));

		Run("click Use_btn");
		Assert.True(Visible("CoinsDouble_btn/Checkmark"));
		Assert.Equal("0", Label("CoinsDouble_btn/Label"));
		Run("click Start_btn");
		Assert.Equal(0, Data.numberOfPowerupItems(ShopPowerUpType.CoinsDouble));
		Assert.True(HB_CurrentSession.Instance.ShopItemUsed[(int)ShopPowerUpType.CoinsDouble]);
		Assert.Equal("Loading", Game.SceneName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABoughtGiftSpinsTheLuckyWheelWhichEndsOnAPowerUpThePlayerGets()
	{
		ToMainMenu();
		Data.addCoins(2000);
		ToManagement();
		Run("click Start_btn", "click Gift_btn", "click Buy_btn");
		Assert.True(Visible("LuckyWheel_wizard"));
		Assert.Equal(0, Data.numberOfCoins());

		Run("click Spin_btn", "wait 8");
		Assert.True(Visible("LuckyResult_wizard"));
		var won = Enum.GetValues(typeof(ShopPowerUpType)).Cast<ShopPowerUpType>().Single(p => Data.numberOfPowerupItems(p) == 1);
		Assert.NotEqual(ShopPowerUpType.Gift, won);
		Assert.Equal(UIDisplayContent.Instance.ShopPowerUpDisplayContents[(int)won].Name, Label("PowerUp_text"));
		Assert.Equal(ShopPowerUpSpriteName_Lib.ShopPowerUpSprite_Map[(int)won], Game.FindVisible("PowerUp_Sprite").GetComponent<UISprite>().spriteName);

		Run("click Ok_btn", "frames 1");
		Assert.True(Visible("Redeem_wizard"));
		Assert.Equal("1", Label(won + "_btn/Label"));
		Assert.Empty(Engine.Errors);
	}
}
