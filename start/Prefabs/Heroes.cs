using UnityEngine;

/// <summary>
/// The heroes, Character/Cnn_Name for each bouncer (HB_HeroFactory matches "C" and the bouncer's
/// number, Haha = C00): the body with its rigidbody, collider, center, action, control and root;
/// the animated renderer, the sensor, the gap and cat detections, the ground and wall detection
/// points, and the five power-ups, linked as HB_HeroRoot.LinkUpAllRef links them in the editor.
/// </summary>
public static partial class Prefabs
{
	static partial void RegisterHeroes()
	{
		for (int i = 0; i < HB_GameConfig.C_CharacterCount; i++)
		{
			string name = "C" + i.ToString("d2") + "_" + (Bouncer)i;
			Resources.Register("Character/" + name, () => Hero(name));
		}
	}

	static Collider Trigger(GameObject go, Vector3 size, Vector3? center = null)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center ?? Vector3.zero;
		box.isTrigger = true;
		return box;
	}

	static GameObject Hero(string name)
	{
		var root = Build.Object(name);
		var body = root.AddComponent<Rigidbody>();
		body.freezeRotation = true;
		root.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
		var heroRoot = root.AddComponent<HB_HeroRoot>();
		var center = root.AddComponent<HB_HeroCenter>();
		var action = root.AddComponent<HB_HeroAction>();
		var control = root.AddComponent<HB_HeroControl_New>();

		var look = Plain("HeroRenderer", root.transform);
		look.transform.localScale = new Vector3(1.4f, 1.4f, 1);
		var animator = look.AddComponent<HB_HeroUVAnimator>();
		var sensor = Build.Add<HB_HeroSensor>("Sensor", root.transform);
		Trigger(sensor.gameObject, new Vector3(1, 1, 1));
		var gap = Build.Add<HB_GapDetection>("GapDetection", root.transform);
		// Reaches just below the feet, to meet the land the hero runs on.
		Trigger(gap.gameObject, new Vector3(0.8f, 0.4f, 1), new Vector3(0, -0.55f, 0));
		var cat = Build.Add<HB_CatDetection>("CatDetection", root.transform);
		Trigger(cat.gameObject, new Vector3(1.2f, 0.6f, 1), new Vector3(0, -0.5f, 0));

		center.HeroBody = root.transform;
		center.RendererRoot = look.transform;
		action._HeroCenter = center;
		action.HeroRoot = root.transform;
		action.HeroBody = root.transform;
		action._HeroSensor = sensor;
		action._HeroControl = control;
		sensor.HeroRoot = root.transform;
		sensor._HeroCenter = center;
		sensor._HeroAction = action;
		gap.HeroRoot = root.transform;
		cat.Root = root.transform;
		Build.Field(cat, "_HeroCenter", center);
		control.HeroRoot = root.transform;
		control._HeroCenter = center;
		control._GapDetection = gap;
		control.GroundDetectionSource = Build.Object("_GroundDetectionSource", root.transform).transform;
		control.GroundDetectionEnd = Build.Object("_GroundDetectionEnd", root.transform, new Vector3(0, -0.6f, 0)).transform;
		control.WallDetectionSource = Build.Object("_WallDetectionSource", root.transform, new Vector3(-0.49f, 0, 0)).transform;
		Build.Object("_WallDetectionEnd", root.transform, new Vector3(-0.5f - control.WallRay, 0, 0));
		animator.HeroBody = root.transform;
		animator._HeroControl_New = control;
		animator._HeroCenter = center;
		animator.xCount = 4;
		animator.yCount = 3;

		var rocket = PowerUpOf<HB_Rocket_PowerUp>("Rocket", root, center, sensor, null);
		rocket._HeroAction = action;
		PowerUpOf<HB_SuperMagnet_PowerUp>("SuperMagnet", root, center, sensor, new Vector3(8, 8, 4));
		PowerUpOf<HB_MagicHerb_PowerUp>("MagicHerb", root, center, sensor, new Vector3(1, 1, 1));
		PowerUpOf<HB_MagicWand_PowerUp>("MagicWand", root, center, sensor, new Vector3(6, 3, 4));
		var flower = PowerUpOf<HB_BulletPower_PowerUp>("BulletFlower", root, center, sensor, new Vector3(16, 6, 4));
		flower.CornBullet = CornBullet();

		Build.Field(heroRoot, "_HeroRoot", root.transform);
		Build.Field(heroRoot, "_HeroBody", root.transform);
		Build.Field(heroRoot, "_Center", center);
		Build.Field(heroRoot, "_HeroUVAnimator", animator);
		Build.Field(heroRoot, "_Action", action);
		Build.Field(heroRoot, "_Control", control);
		Build.Field(heroRoot, "_GapDetect", gap);
		Build.Field(heroRoot, "_Sensor", sensor);
		Build.Field(heroRoot, "_Rocket", rocket);
		Build.Field(heroRoot, "_Magnet", root.GetComponentInChildren<HB_SuperMagnet_PowerUp>());
		Build.Field(heroRoot, "_Herb", root.GetComponentInChildren<HB_MagicHerb_PowerUp>());
		Build.Field(heroRoot, "_Wand", root.GetComponentInChildren<HB_MagicWand_PowerUp>());
		Build.Field(heroRoot, "_Flower", flower);
		return root;
	}

	/// <summary>A power-up of the hero on its own child, with its trigger where it has one.</summary>
	static T PowerUpOf<T>(string name, GameObject root, HB_HeroCenter center, HB_HeroSensor sensor, Vector3? triggerSize) where T : HB_HeroAbility
	{
		var power = Build.Add<T>(name, root.transform);
		if (triggerSize.HasValue) Trigger(power.gameObject, triggerSize.Value);
		power._HeroCenter = center;
		power._HeroSensor = sensor;
		power.HeroRoot = root.transform;
		power.HeroBody = root.transform;
		power.Effect = Plain(name + "_effect");
		return power;
	}

	/// <summary>
	/// The flower's shot: the bullet, with its renderer, sits under the root's first child and
	/// moves the root, a kinematic body so that its trigger meets the mini cats'.
	/// </summary>
	static GameObject CornBullet()
	{
		var root = Build.Object("CornBullet");
		root.AddComponent<Rigidbody>().isKinematic = true;
		var body = Build.Object("Body", root.transform);
		var bullet = Plain("Bullet", body.transform).AddComponent<HB_AutoBullet>();
		Trigger(bullet.gameObject, new Vector3(0.3f, 0.3f, 4));
		return root;
	}
}
