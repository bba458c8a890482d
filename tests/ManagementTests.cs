/*
 * Tests of the management screen, the one before a battle, driven through Play's typed commands:
 * hearts and their refill clock, the power-up shop, the lucky wheel, the bouncer roster and team,
 * the egg shop, and the sound settings. Each test starts at the main menu, puts the account into a
 * known state by calling UserData directly, reaches management, and then clicks through Run. It
 * checks the result both in labels, sprites and visibility on screen and in the account. Several
 * tests quit and call Game.Boot to check what outlasts a restart. Each test ends by asserting that
 * Engine.Errors is empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagementTests : Play
{
	static UserData Data => HB_UserAccount.Instance.data;

	/// <summary>From the main menu, as a player who has played the tutorial: stage selection, then 1-1.</summary>
	void ToManagementAfterTheTutorial()
	{
		// Winning s003 is the same step the battle tests use to put the tutorial behind the
		// player, so stage 1-1 is open.
		Data.winStage(Stage.s003);
		ToStageSelection();
		ToManagement();
	}

	/// <summary>The next heart is due at the given time (the clock moved while the game was closed).</summary>
	static void NextHeartAt(DateTime time)
	{
		// GetField returns null if the private field is renamed, and SetValue then throws, so this
		// helper has to follow UserData's field name. The account is saved straight away because
		// the tests that use this helper go on to quit and boot again.
		typeof(UserData).GetField("nextHeartTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Data, time);
		Data.Save();
	}

	static string Sprite(string name) => Game.FindVisible(name).GetComponent<UISprite>().spriteName;
	/// <summary>
	/// Counts only Heart_1_sprite to Heart_5_sprite, so it never goes above 5, even when the
	/// account holds 10 hearts as in the egg-shop test.
	/// </summary>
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
		ToManagementAfterTheTutorial();

		Assert.Equal(new[] { "12,345", "15", "1", "50%" }, new[] { "Coin_text", "Egg_text", "Level_text", "Percent_text" }.Select(Label));
		// From five hearts, four used leave one. With the next heart due 30.5 minutes ago and one
		// every 15 minutes, three have come back (at -30.5, -15.5 and -0.5 minutes), giving four.
		// The next heart is then 14.5 minutes away, so the clock reads 14:.
		Assert.Equal(4, Hearts);
		Assert.StartsWith("14:", Label("HeartTime_text"));

		for (int i = 0; i < 4; i++) Data.useHeart();
		// The first Start opens the power-up shop and the second tries to play, which is refused
		// because the last four hearts are gone.
		Run("click Start_btn", "click Start_btn");
		Assert.Equal("You have no enough heart", Label("Message_text"));
		Run("click Ok_btn");
		Assert.Equal(0, Hearts);

		NextHeartAt(DateTime.UtcNow.AddSeconds(-1));  // a quarter of an hour has passed
		// Two frames give the heart clock time to notice that the heart is overdue and to show the
		// heart.
		Run("frames 2");
		Assert.Equal(1, Hearts);
		Assert.True(HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame);
		// One click is enough here, since the shop is still open after the message was closed. The
		// heart is spent on this click, and the session flag is cleared with it.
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
		ToManagementAfterTheTutorial();
		Run("click Start_btn");
		// The shop opens with the Life Saver selected.
		Assert.Equal(new[] { "Life Saver", "1000" }, new[] { "PowerupName_text", "PowerupPrice_text" }.Select(Label));

		Run("click CoinsDouble_btn");
		Assert.Equal(new[] { "Silver Coins", "1500" }, new[] { "PowerupName_text", "PowerupPrice_text" }.Select(Label));
		// The 1500 coins pay exactly for one, so the second Buy is refused.
		Run("click Buy_btn", "click Buy_btn");  // the second is refused: no coins left
		Assert.Equal("0", Label("Coin_text"));
		Assert.Equal("1", Label("CoinsDouble_btn/Label"));
		Assert.Equal(1, Data.numberOfPowerupItems(ShopPowerUpType.CoinsDouble));

		// Use only marks the item. The label drops to 0 at once, but the account still counts 1
		// until Start spends it.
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
	public void ABoughtGiftSpinsTheLuckyWheelWhichEndsOnAPowerUpThePlayerGetsAndKeeps()
	{
		ToMainMenu();
		Data.addCoins(2000);
		ToManagementAfterTheTutorial();
		// The gift costs all 2000 coins, as the next assertion shows.
		Run("click Start_btn", "click Gift_btn", "click Buy_btn");
		Assert.True(Visible("LuckyWheel_wizard"));
		Assert.Equal(0, Data.numberOfCoins());

		Run("click Spin_btn", "wait 8");
		Assert.True(Visible("LuckyResult_wizard"));
		// Single throws unless exactly one power-up type is held once, so this proves the wheel
		// gave one item and no more.
		var won = Enum.GetValues(typeof(ShopPowerUpType)).Cast<ShopPowerUpType>().Single(p => Data.numberOfPowerupItems(p) == 1);
		Assert.NotEqual(ShopPowerUpType.Gift, won);
		Assert.Equal(UIDisplayContent.Instance.ShopPowerUpDisplayContents[(int)won].Name, Label("PowerUp_text"));
		Assert.Equal(ShopPowerUpSpriteName_Lib.ShopPowerUpSprite_Map[(int)won], Sprite("PowerUp_Sprite"));

		Run("click Ok_btn", "frames 1");
		Assert.True(Visible("Redeem_wizard"));
		// The power-up's button is named after the enum value with _btn added.
		Assert.Equal("1", Label(won + "_btn/Label"));
		Assert.Empty(Engine.Errors);

		Run("quit");
		Game.Boot();
		ToMainMenu();
		// Reading the count after a quit and boot shows that the prize was saved.
		Assert.Equal(1, Data.numberOfPowerupItems(won));
	}

	[Fact]
	public void TheLuckyWheelSpunTheOtherWayOrAlongItsCurveEndsWhereTheSpinEnds()
	{
		ToMainMenu();
		// 4000 coins pay for two gifts at 2000 each.
		Data.addCoins(4000);
		ToManagementAfterTheTutorial();
		Run("click Start_btn", "click Gift_btn", "click Buy_btn");
		var wheel = Game.FindVisible("LuckyWheel").GetComponent<LuckyWheelBehaviour>();
		wheel.RanMin = wheel.RanMax = 0;  // slowing starts at once
		wheel.InitialRotationVelocity = new Vector3(0, 0, -400);
		wheel.RotationAcceleraion = new Vector3(0, 0, 400);  // 204 degrees back in a second: Power Booster
		Run("click Spin_btn", "wait 4");
		Assert.Equal("Power Booster", Label("PowerUp_text"));
		Assert.Equal(1, Data.numberOfPowerupItems(ShopPowerUpType.Nuts));

		Run("click Ok_btn", "frames 1", "click Gift_btn", "click Buy_btn");
		wheel.UseCurve = true;  // to 1010 degrees in two seconds, stopping near 280: Crazy Frenzy
		wheel.Curve = new AnimationCurve(new Keyframe { time = 0, value = 0 }, new Keyframe { time = 2, value = 1010 });
		Run("click Spin_btn", "wait 5");
		Assert.Equal("Crazy Frenzy", Label("PowerUp_text"));
		Assert.Equal(1, Data.numberOfPowerupItems(ShopPowerUpType.CrazyStart));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BouncersAreUnlockedWithEggsLevelledUpWithCoinsChosenToPlayAndForTheTeam()
	{
		ToMainMenu();
		Data.getEggsOnLevelUp(6);  // 30 eggs
		Data.addCoins(1000);
		ToManagementAfterTheTutorial();
		Run("click Bouncer_btn", "frames 2");
		// Formatting with d2 gives Record_00 to Record_12.
		Assert.Equal(13, Enumerable.Range(0, 13).Count(i => Visible("Record_" + i.ToString("d2"))));
		Assert.Equal("Sneaky", Label("Record_01/HeroName_text"));
		Assert.Equal("10", Label("Record_01/BuyPrice_text"));
		Assert.True(Visible("Record_01/LockIcon_sprite"));

		// Unlocking Sneaky takes 10 of the 30 eggs.
		Run("click Record_01/Buy_btn");
		Assert.Equal("20", Label("Egg_text"));
		Assert.Equal("1,000", Label("Record_01/UpgradePrice_text"));
		// The level-up takes all 1000 coins.
		Run("click Record_01/Upgrade_btn");
		Assert.Equal(new[] { "0", "Lv.2" }, new[] { "Coin_text", "Record_01/LevelNumber_text" }.Select(Label));
		Assert.Equal("Sneaky ability, level 2", Label("Record_01/Ability_text"));
		Run("click Record_02/Buy_btn", "click Record_02/HeroSelection_region");
		// Daisy takes the remaining 20 eggs, and clicking her selection region makes her the
		// bouncer in play.
		Assert.Equal(0, Data.numberOfEggs());
		Assert.Equal(Bouncer.Daisy, Data.UsingBouncer);

		Run("click MyTeam_btn", "frames 2");
		// The team list holds just two bouncers here, so the third record's label reads as null.
		Assert.Equal(new[] { "Haha", "Sneaky", null }, new[] { "Record_00/HeroName_text", "Record_01/HeroName_text", "Record_02/HeroName_text" }.Select(Label));
		Run("click Record_00/Reserve_btn");
		Assert.Equal(Bouncer.Haha, Data.TeamMember);

		Run("click Close_btn");
		Assert.Equal("img_cow", Sprite("SelectedCharater_sprite"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CoinsAndHeartsAreBoughtWithEggsNotWithoutAndTheEggShopForMoneyStaysShut()
	{
		ToMainMenu();
		Data.getEggsOnLevelUp(3);  // 15 eggs
		ToManagementAfterTheTutorial();
		// The button for buying eggs with money is hidden.
		Assert.False(Visible("EggAdd_btn"));

		Run("click CoinAdd_btn", "frames 1");
		Assert.True(Visible("IAP_BuyCoin_ip5_wizard"));
		Assert.Equal(new[] { "10", "20", "50" }, new[] { "Choice_0/PriceValue_text", "Choice_1/PriceValue_text", "Choice_2/PriceValue_text" }.Select(Label));
		Run("click Choice_1/Buy_btn");  // 20 eggs: refused
		Assert.Equal(new[] { "15", "0" }, new[] { "Egg_text", "Coin_text" }.Select(Label));
		Run("click Choice_0/Buy_btn");
		// Choice_0 costs 10 of the 15 eggs and gives 2,000 coins.
		Assert.Equal(new[] { "5", "2,000" }, new[] { "Egg_text", "Coin_text" }.Select(Label));

		Run("click Close_btn", "click HeartAdd_btn", "click Choice_0/Buy_btn", "frames 1");
		Assert.Equal(10, Data.numberOfHearts());
		// The heart choice spends the last 5 eggs for 5 hearts, giving 10. The 5 above the bar's
		// five are shown as the excess.
		Assert.Equal(new[] { "0", "+ 5" }, new[] { "Egg_text", "HeartExcess_text" }.Select(Label));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MusicAndSoundTogglesAreKeptAndHonouredAndTheCreditsOpenAndClose()
	{
		ToMainMenu();
		ToManagementAfterTheTutorial();
		Run("click Setting_btn");
		Assert.False(Visible("TopBarPanel_wizard"));
		Assert.Equal("btn_on", Sprite("BGM_OnOff_btn"));
		Run("click BGM_OnOff_btn", "click SFX_OnOff_btn");
		Assert.Equal(new[] { "btn_off", "btn_off" }, new[] { "BGM_OnOff_btn", "SFX_OnOff_btn" }.Select(Sprite));
		// With music and sound off, every AudioSource on the AudioManager is at volume 0.
		Assert.All(AudioManager.Instance.GetComponents<AudioSource>(), s => Assert.Equal(0f, s.volume));

		Run("click Credit_btn");
		Assert.True(Visible("Credit_wizard"));
		Run("click Credit_wizard/Close_btn");
		Assert.False(Visible("Credit_wizard"));
		Assert.True(Visible("Setting_wizard"));
		Run("click Close_btn");
		// Closing the settings brings back the ranking panel.
		Assert.True(Visible("Ranking_wizard"));

		Run("quit");
		Game.Boot();
		ToMainMenu();
		// After the restart both toggles read 0 from PlayerPrefs, and the volumes are still 0.
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("_BGM"), PlayerPrefs.GetInt("_SoundFX")));
		Assert.All(AudioManager.Instance.GetComponents<AudioSource>(), s => Assert.Equal(0f, s.volume));
		Assert.Empty(Engine.Errors);
	}
}
