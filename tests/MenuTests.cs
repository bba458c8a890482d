/*
 * Drives the game from its splash screen through the main menu's buttons, the first-run comic,
 * stage selection and the tutorial, using Play's typed commands and scene waits. Each test gets a
 * new Play instance, so the game boots in a fresh data folder with no progress and the comic
 * unseen. Progress and preferences are set through the game's own singletons before the screen
 * that reads them opens. Most tests end by checking that the engine logged no errors.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void SplashAndTapToStartLeadToTheMainMenu()
	{
		// The game boots into the splash scene, and ToMainMenu then waits through the tap-to-start
		// scene.
		Assert.Equal("FlashScreen", Game.SceneName);
		ToMainMenu();
		Assert.True(Visible("PlayNow_btn"));
		Assert.True(Visible("Connect_btn"));
	}

	[Fact]
	public void EscapeOnTheMainMenuAsksToQuitCancelStaysOkQuits()
	{
		ToMainMenu();
		Run("key escape");
		Assert.Equal(Info_Wizard.QUIT, Label("Message_text"));
		// Two frames pass before the wizard's visibility is checked, so that closing it is not
		// required to happen within the click itself.
		Run("click Cancel_btn", "frames 2");
		Assert.False(Visible("Info_wizard"));
		Assert.False(Game.Quit);
		Assert.Equal("MainMenu", Game.SceneName);

		// Escape opens the same quit dialog again, and this time Ok sets Game.Quit.
		Run("key escape", "click Ok_btn");
		Assert.True(Game.Quit);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FirstRunPlaysTheComicSkipClearsTheFlagAndLaterRunsGoStraightToStageSelection()
	{
		ToMainMenu();
		Run("click PlayNow_btn");
		Reach(SceneMap.Comic);
		Assert.True(Visible("Page_01"));
		// Next is hidden when a page appears, which is why the test waits 3 seconds before
		// clicking it.
		Assert.False(Visible("Next_btn"));
		Run("wait 3", "click Next_btn", "frames 1");
		Assert.False(Visible("Page_01"));
		Assert.True(Visible("Page_02"));

		Run("click Skip_btn");
		Reach(SceneMap.StageSelection);
		// Skip sets the first-time preference to 0, so the second PlayNow click below goes
		// straight to stage selection instead of the comic.
		Assert.Equal(0, HB_UserPreference.Instance.Get_FirstTime());

		Run("frames 2", "click Back_btn");
		Reach(SceneMap.MainMenu);
		Run("frames 2", "click PlayNow_btn");
		Reach(SceneMap.StageSelection);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheComicPlayedToItsLastPageGoesOnToStageSelection()
	{
		ToMainMenu();
		Run("click PlayNow_btn");
		Reach(SceneMap.Comic);
		// Nine clicks show pages 2 through 10, each after the 3-second wait, and the click after
		// that leaves page 10.
		for (int page = 2; page <= 10; page++) Run("wait 3", "click Next_btn");
		Assert.True(Visible("Page_10"));
		Run("wait 3", "click Next_btn");
		Reach(SceneMap.StageSelection);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StageSelectionLocksFollowProgressAndAChosenSubStageOpensManagement()
	{
		ToMainMenu();
		// Stage selection opens on the latest stage reached: stage 2, with only 2-1 open.
		HB_UserAccount.Instance.data.winStage(Stage.s013);  // progress reached 2-1
		ToStageSelection();
		Assert.Equal("STAGE 2", Label("StageName_text"));
		Assert.Equal("2-1", Label("SubStage_1_text"));
		Assert.False(Visible("SubStage_2_text"));
		Assert.True(Visible("SubStage_2_lock"));
		// A locked sub-stage does not leave the scene, and Next does not move past the latest
		// stage reached.
		Run("click SubStage_2_btn", "click NextStage_btn", "wait 2");
		Assert.Equal("StageSelection", Game.SceneName);
		Assert.Equal("STAGE 2", Label("StageName_text"));

		Run("click PrevStage_btn", "wait 2");
		Assert.Equal("STAGE 1", Label("StageName_text"));
		Assert.Equal("1-3", Label("SubStage_3_text"));
		Assert.False(Visible("SubStage_3_lock"));
		// 1-3 is already won, so it is open, and choosing it records s013 as the selected stage.
		Run("click SubStage_3_btn");
		Reach(SceneMap.Management);
		Assert.Equal(Stage.s013, HB_CurrentSession.Instance.StageSelected);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ANewPlayerHasOnlyTheTutorialWhichGoesToBattle()
	{
		ToMainMenu();
		ToStageSelection();
		// With no progress, only the tutorial is shown, with no sub-stage buttons, and Next does
		// not move past it.
		Assert.Equal("TUTORIAL", Label("StageName_text"));
		Assert.False(Visible("SubStage_1_btn"));
		Run("click NextStage_btn", "wait 2");
		Assert.Equal("TUTORIAL", Label("StageName_text"));

		Run("click Tutorial_btn");
		Reach(SceneMap.Loading);
		Assert.True(HB_CurrentSession.Instance.IsTutorialStage);
		Assert.Equal(Bouncer.Haha, HB_UserAccount.Instance.data.UsingBouncer);
	}
}
