using UnityEngine;
using Xunit;

/// <summary>
/// The battle, played through the start program's typed commands. A stage of main stage 1 runs
/// (the hero toward -x): ready-go for 2 s, then coins and nuts, a pit (a jump about 8 s after the
/// battle opens clears it), two small obstacles close together and a projectile, then the goal
/// portal, about 17 s in.
/// </summary>
public class BattleTests : Play
{
	static UserData Data => HB_UserAccount.Instance.data;
	static Transform Hero => HB_HeroFollower.Instance.HeroLocation;

	/// <summary>From the battle's start: jumps at the edge of the pit and again in the air, landing past it.</summary>
	void JumpThePit(string wait = "8") => Run("wait " + wait, "tap", "wait 0.4", "tap");

	[Fact]
	public void AStageChosenInTheMenusIsPlayedOverThePitToItsPortalAndWon()
	{
		ToMainMenu();
		Data.winStage(Stage.s003);  // the tutorial is behind us: stage 1-1 is open
		Run("click PlayNow_btn");
		Reach(SceneMap.Comic);
		Run("click Skip_btn");
		Reach(SceneMap.StageSelection);
		Run("frames 2", "click SubStage_1_btn");
		Reach(SceneMap.Management);
		Data.addCoins(1000);
		// The power-up shop: a Life Saver (an extra shield) bought and used, then on.
		Run("frames 2", "click Start_btn", "click Buy_btn", "click Use_btn", "click Start_btn");
		Reach(SceneMap.Battle);

		Run("wait 1");
		Assert.Equal("3/3", Label("Shield_text"));
		Assert.True(Visible("Ready"));
		Assert.Equal(0f, Hero.position.x);
		Run("wait 1.5");
		Assert.False(Visible("Ready"));
		Assert.True(Hero.position.x < -2f);
		var marker = Game.FindVisible("Progress_marker").transform;
		var progress = Game.FindVisible("Approach").transform;
		for (int i = 0; i < 3; i++, Run("frames 1"))  // the progress marker keeps up with the run, frame by frame
			Assert.True(Mathf.Abs(marker.position.x - progress.position.x) <= 0.005f);

		JumpThePit("5.44");
		Run("wait 1");
		Assert.True(Hero.position.y > -2f);  // the double jump carries on over the pit
		Run("wait 3.1", "tap", "wait 3.5");  // over both obstacles; the projectile hits
		// Short of the portal the progress marker is short of its end: the track runs on past it.
		Assert.InRange(progress.localPosition.x, 0f, 280f);
		Run("wait 2.5");
		Assert.True(Visible("Win_wizard"));
		Assert.Equal("2/3", Label("Shield_text"));
		Assert.Equal("8", Label("Coin_text"));
		Assert.Equal("3,220", Label("Score_text"));  // coins, nuts, an egg and two obstacles cleared

		Run("click Main_btn");
		Reach(SceneMap.Result);
		Run("frames 2");
		Assert.Equal("3,220", Label("NewScore_text"));
		Assert.Equal(3220, Data.highScoreOfStage(Stage.s011));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CoinsGoldCoinsNutsAndAnEggAreCountedByTheLevelParameters()
	{
		ToBattle(1);
		Run("wait 7");
		// 3 silver coins at 1 and a gold coin at 5; a brown, an orange and a purple nut at 1, 2, 3.
		Assert.Equal("8", Label("Coin_text"));
		Assert.Equal("6", Label("Nut_text"));
		Assert.Equal(8 * 150 + 6 * 120 + 1200, HB_BattleResult.Instance.TotalModifiedPointsGet());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AHitCostsAShieldThenImmunityAndTheHitOnAnEmptyShieldEndsTheGame()
	{
		ToBattle(1);
		JumpThePit();
		var changes = new System.Collections.Generic.List<HB_HeroStatus>();
		Hero.GetComponentInChildren<HB_HeroControl_New>().OnChangeStatus += (sender, prev, next) => changes.Add(next);
		Run("wait 4.7");
		Assert.Equal("1/2", Label("Shield_text"));  // the first obstacle
		Run("wait 0.4");
		Assert.Equal("1/2", Label("Shield_text"));  // the second, while immune
		Assert.False(Visible("Lose_wizard"));
		Run("wait 1.5");
		Assert.Equal("0/2", Label("Shield_text"));  // the projectile
		Assert.True(HB_BattleResult.Instance.Losed);
		Assert.True(Visible("Lose_wizard"));
		Assert.Equal(HB_HeroStatus.S5_Dead, changes[changes.Count - 1]);  // the hero turned dead once, and stayed so
		Assert.Single(changes, s => s == HB_HeroStatus.S5_Dead);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFallIntoThePitEndsTheGame()
	{
		ToBattle(1);
		Run("wait 10.5");
		Assert.True(Visible("Lose_wizard"));
		Assert.Equal("2/2", Label("Shield_text"));
		Assert.True(HB_BattleResult.Instance.Losed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ATapJumpsAndASecondTapInTheAirJumpsAgain()
	{
		ToBattle(1);
		Run("wait 3");
		float ground = Hero.position.y;
		Run("tap", "wait 0.3");
		Assert.True(Hero.position.y > ground + 1f);
		Run("tap", "wait 0.7");
		Assert.True(Hero.position.y > ground + 3f);  // above the top of a single jump
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AJumpAfterALandedDoubleJumpShowsTheJumpingSprite()
	{
		ToBattle(1);
		Run("wait 2.5", "tap", "wait 0.3", "tap", "wait 2.1", "tap", "wait 0.2");  // a double jump, landed, then a jump
		var look = Hero.GetComponentInChildren<HB_HeroUVAnimator>().renderer.material;
		Assert.True(Hero.position.y > -2f);
		Assert.Equal(new Vector2(0.25f, 2f / 3f), look.GetTextureOffset("_MainTex"));  // the jumping sprite: column 1, row 0
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AJumpAndADoubleJumpPastTheNextTrackPieceEndInAFallThatEndsTheGame()
	{
		ToBattle(1);
		Run("wait 4.75", "tap", "wait 0.6", "tap", "wait 3");  // from the coins' first land over their second
		Assert.True(Visible("Lose_wizard"));
		Assert.True(HB_BattleResult.Instance.Losed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseContinuesAfterAThreeCountRestartsOrGoesBackToTheMap()
	{
		ToBattle(1);
		Run("wait 3");
		float ground = Hero.position.y;
		Run("tap Pause_btn");  // pauses, and the tap is no jump
		Assert.True(Visible("Pause_wizard"));
		float x = Hero.position.x;
		Run("wait 2");
		Assert.Equal(x, Hero.position.x);

		Run("click Continue_btn");
		Assert.False(Visible("Pause_wizard"));
		Assert.Equal("3", Label("CountDown"));
		Run("wait 2.5");
		Assert.Equal("1", Label("CountDown"));
		Assert.Equal(x, Hero.position.x);
		Run("wait 0.6");
		Assert.False(Visible("CountDown"));
		Assert.True(Hero.position.x < x);
		Assert.Equal(ground, Hero.position.y);

		Run("click Pause_btn", "click Restart_btn");
		Reach(SceneMap.Loading);
		Reach(SceneMap.Battle);
		Run("wait 3");
		Assert.Equal("0", Label("Coin_text"));
		Run("click Pause_btn", "click Main_btn");
		Reach(SceneMap.StageSelection);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheTutorialWaitsAtEachPointForAJumpAfterTheWaitThenJumpsOn()
	{
		ToMainMenu();
		Run("click PlayNow_btn");
		Reach(SceneMap.Comic);
		Run("click Skip_btn");
		Reach(SceneMap.StageSelection);
		Run("frames 2", "click Tutorial_btn");
		Reach(SceneMap.Battle);

		Run("wait 5.5");
		Assert.True(Visible("TutorialPicture_1"));
		Assert.True(PauseResumeControl.Instance.Paused);
		Run("tap", "wait 0.3");  // too soon
		Assert.True(Visible("TutorialPicture_1"));
		Run("wait 0.5", "tap", "wait 1");
		Assert.False(Visible("TutorialPicture_1"));
		Assert.False(PauseResumeControl.Instance.Paused);
		Assert.True(Hero.position.y > -2f);  // over the pit

		Run("wait 4.5");
		Assert.True(Visible("TutorialPicture_2"));
		Run("wait 1", "tap", "wait 4.5");
		Assert.True(Visible("Win_wizard"));
		Assert.Equal("2/2", Label("Shield_text"));
		Assert.Empty(Engine.Errors);
	}
}
