using UnityEngine;
using Xunit;

/// <summary>
/// Crazy time and the boss fight, played through the start program's typed commands. Main stages
/// 4 and 5 open with five crazy trampolines (the level's CrazyTimeRequirement) a little over 4 s
/// into the battle, then the goal portal; crazy time runs on its own track at x = 3000 (stage 4's
/// a run of coins longer than crazy time, stage 5's a short one ending at a portal). The last
/// sub-stage of a main stage (1-3 here) is its boss stage: its portal, about 17 s in, leads to the
/// boss track at x = 10000 (start/Prefabs/Bosses.cs).
/// </summary>
public class BossTests : Play
{
	static Transform Hero => HB_HeroFollower.Instance.HeroLocation;
	static bool Crazy => HB_BattleCenter.Instance.CrazyMode;
	/// <summary>The crazy bar's fill: its clip slides from -405 (empty) to 0 (full).</summary>
	static float CrazyBar => Game.FindVisible("CrazyBar").GetComponent<UIPanel>().clipRange.x;

	[Fact]
	public void CrazyTrampolinesFillTheBarToCrazyTimeOnItsOwnTrackForItsTimeNotCountingAPauseThenBackToTheStage()
	{
		ToBattle(4);
		Run("wait 4.5");
		Assert.Equal(-243f, CrazyBar);  // two of five
		Assert.False(Crazy);
		Run("wait 1.5");
		Assert.Equal(0f, CrazyBar);
		Assert.True(Crazy);
		Assert.True(Hero.position.x > 2900f);
		Assert.Equal(HB_GameConfig.Instance.CrazyBackground_Z_Visible, Game.FindVisible("Background_Crazytime").transform.position.z);

		Run("click Pause_btn", "wait 3", "click Continue_btn", "wait 3.1");  // 6 s paused, with the count
		Run("wait 9");  // crazy time's 10 s of play end some 17 s after it began, 6 of them paused
		Assert.True(Crazy);
		Assert.Equal("18", Label("Coin_text"));  // the crazy track's coins
		Run("wait 3");  // and the light before the stage comes back
		Assert.False(Crazy);
		Assert.Equal(-405f, CrazyBar);
		Assert.True(Hero.position.x < 0f);
		Run("wait 4");
		Assert.True(Visible("Win_wizard"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CrazyStartFromTheShopFillsTheBarToOneShortAndAPortalOnTheCrazyTrackEndsCrazyTime()
	{
		ToMainMenu();
		HB_UserAccount.Instance.data.winStage(Stage.s043);  // progress reached 5-1
		HB_UserAccount.Instance.data.addCoins(5000);
		ToStageSelection();
		ToManagement();
		Run("click Start_btn", "click CrazyStart_btn", "click Buy_btn", "click Use_btn", "click Start_btn");
		Reach(SceneMap.Battle);

		Run("wait 1");
		Assert.Equal(-81f, CrazyBar);  // four of five
		Run("wait 4.5");
		Assert.True(Crazy);  // from the first trampoline
		Assert.Equal(0f, CrazyBar);
		Assert.True(Hero.position.x > 2900f);
		Run("wait 5.5");
		Assert.True(Crazy);
		Run("wait 3");  // the portal, 7 s along the track, well before crazy time's 10 s
		Assert.False(Crazy);
		Assert.True(Hero.position.x < 0f);
		Run("wait 4");
		Assert.True(Visible("Win_wizard"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABossStagesPortalBringsTheBossWhichShootsRunsToItsStandAndFallsToTheFlowersShotsForTheWin()
	{
		ToBattle(1, 2);
		Run("wait 8", "tap", "wait 0.4", "tap", "wait 4.1", "tap", "wait 6");  // the stage, to its portal
		var boss = HB_BattleCenter.Instance.Runtime_Boss;
		Assert.True(HB_BattleCenter.Instance.FightingBoss);
		Assert.Equal("B01_Boss", boss.name);
		// The boss background, in front of the stage's.
		Assert.Equal(HB_GameConfig.Instance.CrazyBackground_Z_Visible, Game.FindVisible("BossBackground_S1").transform.position.z);
		Assert.InRange(Hero.position.x - boss.transform.position.x, 11.9f, 12.1f);  // running ahead
		Assert.Equal("1/2", Label("Shield_text"));

		Run("wait 4.35");  // a big bullet trigger: the boss fires at the hero
		Assert.True(Visible("BigBullet(Clone)"));
		Run("click Pause_btn", "wait 2", "click Continue_btn", "wait 3.1");
		Assert.True(Visible("BigBullet(Clone)"));  // its 5 s of flight do not count a pause
		Run("tap", "wait 2");  // over it
		Assert.Equal("1/2", Label("Shield_text"));
		Assert.True(Hero.position.x - boss.transform.position.x > 20f);  // broken away at the check point

		Run("wait 2");
		float stand = boss.transform.position.x;
		var center = boss.GetComponent<HB_BossCenter>();
		var lifeBar = boss.GetComponentInChildren<LifeBar>().transform;
		Assert.Equal(3f, lifeBar.localScale.x);
		Run("wait 4.1");  // the hero, with the flower, in sight of the boss at its stand: shots
		Assert.Equal(stand, boss.transform.position.x);
		Assert.InRange(center.CurrentHp, 1, 4);
		Assert.Equal(3f * center.CurrentHp / 5, lifeBar.localScale.x, 3);
		Run("wait 2.5");
		Assert.True(center.Dead);
		Assert.Equal(0f, lifeBar.localScale.x);
		Assert.True(Visible("Win_wizard"));
		Assert.Empty(Engine.Errors);
	}
}
