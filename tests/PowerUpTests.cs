using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The power-ups and the second life, played through the start program's typed commands. Stage
/// 1-2 lays the power-ups along flat ground (start/Prefabs/PowerUps.cs): after ready-go (2 s) the
/// rocket (about 4 s in) with a long run, the magnet (11.5 s) with three coins out of reach above,
/// sky land (15 s), the herb (16.3 s), sky land (17.2 s), the wand (19 s) before two obstacles and
/// a mini cat, the flower (23.5 s) before a mini cat (25.3 s), then the goal portal. Stage 2-1 is three runs of two obstacles and a
/// projectile, each run a hit, a hit while immune, and a hit by the projectile.
/// </summary>
public class PowerUpTests : Play
{
	static UserData Data => HB_UserAccount.Instance.data;
	static Transform Hero => HB_HeroFollower.Instance.HeroLocation;

	/// <summary>How far the hero runs in half a second.</summary>
	float Run05()
	{
		float x = Hero.position.x;
		Run("wait 0.5");
		return x - Hero.position.x;
	}

	[Fact]
	public void EachPowerUpPickedUpWorksForItsTimeCountsItsPointsAndEndsByItself()
	{
		ToMainMenu();
		HB_CurrentSession.Instance.MainStageSelected = 1;
		HB_CurrentSession.Instance.SubStageSelected = 1;
		LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Battle, (int)SceneMap.Loading);
		Reach(SceneMap.Battle);

		Run("wait 4.5");
		Assert.Equal(12f, Run05(), 1);  // the rocket: three times the running speed
		Run("wait 4.5");
		Assert.Equal(4f, Run05(), 1);  // 3 s, then slowing down for 2 s to the normal speed
		Run("wait 3.5");
		Assert.Equal("3", Label("Coin_text"));  // drawn down by the magnet
		Run("wait 3");
		Assert.Equal(2f, Hero.localScale.x, 2);  // the herb
		Run("wait 3");
		Assert.Equal(1f, Hero.localScale.x, 2);
		Run("wait 2.5");
		Assert.Equal("7", Label("Coin_text"));  // the obstacles and the cat's two parts turned into coins
		Assert.Equal("2/2", Label("Shield_text"));

		var flower = Hero.GetComponentInChildren<HB_BulletPower_PowerUp>();
		Run("wait 1.5", "click Pause_btn", "wait 1", "click Continue_btn", "wait 5.4");
		Assert.True(flower.enabled);
		Run("wait 1");
		Assert.False(flower.enabled);  // 3 s of play after it was picked up, the pause (4 s) not counted
		Run("wait 3");
		Assert.True(Visible("Win_wizard"));
		Assert.Equal("2/2", Label("Shield_text"));
		// Rocket 500, magnet 1000, herb 1500, wand 100, flower 500, the cat it shot 200, 7 coins at 150.
		Assert.Equal("4,850", Label("Score_text"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SkyLandHoldsAHeroWithoutTheHerbAndBreaksAsTheGrownHeroMeetsIt()
	{
		ToBattle(1, 1);
		Run("wait 14.2");
		var sky = Object.FindObjectsOfType(typeof(HB_Land)).Cast<HB_Land>().Where(l => l.LandType == HB_LandType.Sky).OrderByDescending(l => l.transform.position.x).ToArray();
		Run("tap", "wait 1");
		Assert.Equal(-0.8f, Hero.position.y, 1);  // on the first
		Run("wait 2.5");
		Assert.True(sky[0].collider.enabled);
		Assert.False(sky[1].collider.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheFlowersBulletTurnsToFaceTheCatItFliesAt()
	{
		ToBattle(1, 1);
		Run("wait 23.6");  // the flower picked up
		HB_AutoBullet bullet = null;
		for (int i = 0; i < 200 && bullet == null; i++)
		{
			Run("frames 1");
			bullet = (HB_AutoBullet)Object.FindObjectOfType(typeof(HB_AutoBullet));
		}
		Run("frames 2");
		var cat = Object.FindObjectsOfType(typeof(HB_MiniCat)).Cast<HB_MiniCat>().Select(c => c.transform.parent.parent)
			.Where(c => c.position.x < bullet.transform.position.x).OrderByDescending(c => c.position.x).First();
		Vector3 toCat = cat.position - bullet.transform.position;
		Assert.True(Vector3.Dot(bullet.transform.right, new Vector3(toCat.x, toCat.y, 0).normalized) > 0.98f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMiniCatRunIntoCostsAShieldAndTheJumpsAnswerAfterIt()
	{
		ToBattle(1, 1);
		Run("wait 22.7", "tap", "wait 3");  // over the flower, then into the cat
		Assert.Equal("1/2", Label("Shield_text"));
		Run("tap", "wait 0.3");
		Assert.True(Hero.position.y > -2f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AHeroComingDownOnAMiniCatBouncesOffItScoresItAndJumpsOnAfterward()
	{
		ToBattle(1, 1);
		Run("wait 22.7", "tap", "wait 1.1");  // over the flower
		int points = HB_BattleResult.Instance.TotalModifiedPointsGet();
		Run("tap", "wait 2");  // a double jump down onto the cat
		Assert.Equal(points + HB_LevelParameterCenter.Instance.AppliedParamter.MiniCat_DefectPoints, HB_BattleResult.Instance.TotalModifiedPointsGet());
		Assert.Equal("2/2", Label("Shield_text"));
		Assert.True(Hero.position.y > -2f);  // bounced
		Run("wait 2", "tap", "wait 0.3");
		Assert.True(Hero.position.y > -2f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithShapeSwiftTheTeamMemberComesInWhereTheHeroFellOnceAndTheNextDeathEndsTheGame()
	{
		ToMainMenu();
		Data.getEggsOnLevelUp(2);  // 10 eggs
		Data.unlockBouncerWithEggs(Bouncer.Sneaky);  // the first bouncer unlocked joins the team
		Data.addCoins(3000);
		HB_CurrentSession.Instance.MainStageSelected = 2;
		HB_CurrentSession.Instance.SubStageSelected = 0;
		LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Management, (int)SceneMap.Loading);
		Reach(SceneMap.Management);
		Run("frames 2", "click Start_btn", "click ShapeSwift_btn", "click Buy_btn", "click Use_btn", "click Start_btn");
		Reach(SceneMap.Battle);

		Run("wait 6.5");  // hit at 4.7 s, then the projectile empties the shield
		var fallen = GameObject.Find("C00_Haha").transform;
		Assert.Equal("New Hero", Hero.name);
		Assert.Equal("C01_Sneaky", HB_HeroFactory.Instance._CurrentMold.name);
		Assert.InRange(Hero.position.x - fallen.position.x, -3f, 0f);  // from where Haha fell, running on
		Assert.False(Visible("Lose_wizard"));
		Run("wait 1");
		Assert.Equal("2/2", Label("Shield_text"));

		Run("wait 2");  // the second run of hits
		Assert.Equal("0/2", Label("Shield_text"));
		Assert.True(Visible("Lose_wizard"));
		Assert.True(HB_BattleResult.Instance.Losed);
		Assert.Empty(Engine.Errors);
	}
}
