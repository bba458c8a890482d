using UnityEngine;

/// <summary>
/// The bosses, Boss/Bnn_Boss for each main stage (HB_BossFactory matches "B" and the stage's
/// number), in plain working form: the center, action and root on a kinematic body, the animated
/// body that bullets hit, the sensor for check points and bullet triggers, the life bar and the
/// big bullet it fires. The boss track that each BossScheduler_m lays after the boss stage's
/// portal, with the check points, big bullet triggers and the stand point it meets.
/// </summary>
public static partial class Prefabs
{
	static partial void RegisterBosses()
	{
		for (int m = 1; m <= HB_GameConfig.C_NormalStageMaxIndex; m++)
		{
			string name = "B" + m.ToString("d2") + "_Boss";
			Resources.Register("Boss/" + name, () => Boss(name));
		}
	}

	static GameObject Boss(string name)
	{
		var root = Build.Object(name);
		root.AddComponent<Rigidbody>().isKinematic = true;
		var center = root.AddComponent<HB_BossCenter>();
		var action = root.AddComponent<HB_BossAction>();
		var bossRoot = root.AddComponent<HB_BossRoot>();

		var body = Plain("BossBody", root.transform);
		body.transform.localScale = new Vector3(3, 3, 1);
		var animator = body.AddComponent<HB_BossUVAnimator>();
		var boss = body.AddComponent<HB_Boss>();
		boss.BattleObjectType = HB_BattleObjectType.Boss;
		boss.LocalRoot = root.transform;
		boss._Renderers = new System.Collections.Generic.List<Renderer> { body.renderer };
		Trigger(body, Vector3.one);
		var sensor = Build.Add<HB_BossSensor>("Sensor", root.transform);
		Trigger(sensor.gameObject, new Vector3(3, 3, 4));
		var lifeBar = Plain("LifeBar", root.transform, new Vector3(0, 2.2f, 0)).AddComponent<LifeBar>();
		lifeBar.transform.localScale = new Vector3(3, 0.2f, 1);

		center._LifeBar = lifeBar;
		center.MaxHp = 5;  // five hits of the hero's flower
		center.BulletSet = new[] { BigBulletPrefab() };
		action.BossRoot = root.transform;
		action._BossCenter = center;
		sensor._BossCenter = center;
		animator._BossCenter = center;
		animator.xCount = 4;
		animator.yCount = 3;
		Build.Field(bossRoot, "_BossRoot", root.transform);
		Build.Field(bossRoot, "_BossBody", body.transform);
		Build.Field(bossRoot, "_BossCenter", center);
		Build.Field(bossRoot, "_BossSensor", sensor);
		Build.Field(bossRoot, "_BossAction", action);
		Build.Field(bossRoot, "_BossUv", animator);
		Build.Field(bossRoot, "_LifeBar", lifeBar);
		return root;
	}

	/// <summary>The boss's big bullet, which hurts the hero as a projectile does.</summary>
	static GameObject BigBulletPrefab()
	{
		var bullet = Piece<HB_BattleObject>("BigBullet", HB_BattleObjectType.Projectile, new Vector3(1, 1, 4), true);
		bullet.LocalRoot.gameObject.AddComponent<BigBullet>();
		return bullet.LocalRoot.gameObject;
	}

	/// <summary>The boss track: coins and nuts, the boss fight (its 6), then the goal portal.</summary>
	static GameObject BossScheduler(string name) => Scheduler(name, "063", BossFightStructure());

	/// <summary>
	/// Where the hero comes in (x = 12) the boss runs 12 ahead. It fires a big bullet at the hero
	/// from a trigger 20 in, breaks away at the check point 40 in to its stand 90 in, where a
	/// final stand check point stops it; a bullet flower 82 in gives the hero shots at it.
	/// </summary>
	static GameObject BossFightStructure() => Structure("BossFight", 12, -96, new[]
	{
		("LandC", 0f, GroundTop), ("LandC", -24f, GroundTop), ("LandC", -48f, GroundTop), ("LandC", -72f, GroundTop),
		("LandA", -90f, GroundTop),
		("BigBulletTrigger", -8f, RunHeight), ("CheckPoint", -28f, RunHeight), ("BulletFlower", -70f, RunHeight),
		("BossStand", -78f, RunHeight),
	});

	/// <summary>A check point where the boss breaks away from the hero.</summary>
	static GameObject CheckPoint() =>
		Piece<HB_CheckPoint>("CheckPoint", HB_BattleObjectType.CheckPoint, new Vector3(1, 10, 4), true, c => c._CheckPointType = HB_CheckPointType.StartEscape).LocalRoot.gameObject;

	/// <summary>Where the boss stands and fights: the stand point, with the final stand check point that stops it.</summary>
	static GameObject BossStand()
	{
		var stand = Piece<HB_BossStandPoint>("BossStand", HB_BattleObjectType.BossStandPoint, new Vector3(1, 10, 4), true);
		var final = Build.Object("FinalStand", stand.transform.parent).AddComponent<HB_CheckPoint>();
		final.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 10, 4);
		final.collider.isTrigger = true;
		final.BattleObjectType = HB_BattleObjectType.CheckPoint;
		final._CheckPointType = HB_CheckPointType.FinalStand;
		final.LocalRoot = stand.LocalRoot;
		final._Renderers = stand._Renderers;
		return stand.LocalRoot.gameObject;
	}
}
