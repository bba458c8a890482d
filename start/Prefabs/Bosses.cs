using UnityEngine;

/// <summary>
/// The bosses, Boss/Bnn_Boss for each main stage (HB_BossFactory matches "B" and the stage's
/// number), in plain working form: the center, action and root on a kinematic body, the animated
/// body that bullets hit, the sensor for check points and bullet triggers, the life bar and the
/// big bullet it fires.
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
}
