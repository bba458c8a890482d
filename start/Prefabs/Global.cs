using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The global prefabs: the common prefab library (items, power-ups, the mini cat, portals, check
/// points, tutorial points), the hero follower (camera, marker locations, countdown, ready-go,
/// tutorial pictures) and the effects the scene's effect collection points at. Also the shape that
/// every placed battle piece shares: Root / Body / the battle object.
/// </summary>
public static partial class Prefabs
{
	static partial void RegisterGlobal()
	{
		Resources.Register("GlobalPrefab/CommonPrefabLib", CommonPrefabLib);
		Resources.Register("GlobalPrefab/HeroFollower", HeroFollower);
		foreach (var name in new[] { "CoinExplosion", "WarningSign", "Smoke", "CrazyLight" })
			Resources.Register("Effect/" + name, () => Plain(name));
	}

	/// <summary>An effect prefab of the scene's effect collection.</summary>
	public static GameObject Effect(string name) => (GameObject)Resources.Load("Effect/" + name);

	/// <summary>A plain object with a placeholder renderer, where the game has art or an effect.</summary>
	static GameObject Plain(string name, Transform parent = null, Vector3? position = null)
	{
		var go = Build.Object(name, parent, position);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().material.mainTexture = Build.Texture(name);
		return go;
	}

	/// <summary>
	/// A battle piece as the stage clones it: the root (its name is the marker key), a Body with
	/// the renderer, and under it the object that carries the battle script and its collider.
	/// </summary>
	static T Piece<T>(string name, HB_BattleObjectType type, Vector3 size, bool trigger, Action<T> set = null, Vector3? center = null)
		where T : HB_BattleObject
	{
		var root = Build.Object(name);
		var body = Plain("Body", root.transform);
		var obj = Build.Object(name + "_obj", body.transform);
		var box = obj.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center ?? Vector3.zero;
		box.isTrigger = trigger;
		var piece = obj.AddComponent<T>();
		piece.BattleObjectType = type;
		piece.LocalRoot = root.transform;
		piece._Renderers = new List<Renderer> { body.renderer };
		set?.Invoke(piece);
		return piece;
	}

	static GameObject Item(string name, HB_ItemType type) =>
		Piece<HB_Item>(name, HB_BattleObjectType.Item, new Vector3(0.6f, 0.6f, 4), true, i => i.ItemType = type).LocalRoot.gameObject;

	static GameObject PowerUp(string name, PowerUpType type) =>
		Piece<HB_PowerUpItem>(name, HB_BattleObjectType.PowerUpItem, new Vector3(0.8f, 0.8f, 4), true, p => p._PowerUpType = type).LocalRoot.gameObject;

	static GameObject Portal(string name, HB_PortalType type) =>
		Piece<HB_Portal>(name, HB_BattleObjectType.Portal, new Vector3(2, 6, 4), true, p => p.PortalType = type).LocalRoot.gameObject;

	/// <summary>
	/// A mini cat: its upper part (to be jumped on) and its lower part (that hurts). The lower part
	/// reaches 0.5 further on each side, so that a hero running into the cat meets it first, and only
	/// a hero coming down on the cat meets the upper part first (HB_HeroSensor acts on the first).
	/// </summary>
	static GameObject MiniCat()
	{
		var up = Piece<HB_MiniCat>("MiniCat", HB_BattleObjectType.MiniCat, new Vector3(0.6f, 0.4f, 4), true, c => c.Up = true, new Vector3(0, 0.3f, 0));
		var body = up.transform.parent;
		var down = Build.Object("MiniCat_down", body).AddComponent<HB_MiniCat>();
		var box = down.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(1.6f, 0.6f, 4);
		box.center = new Vector3(0, -0.2f, 0);
		box.isTrigger = true;
		down.BattleObjectType = HB_BattleObjectType.MiniCat;
		down.LocalRoot = up.LocalRoot;
		down._Renderers = up._Renderers;
		up.AnotherPart = down;
		down.AnotherPart = up;
		return up.LocalRoot.gameObject;
	}

	static GameObject CommonPrefabLib()
	{
		var lib = Build.Add<HB_CommonPrefabCollection>("CommonPrefabLib");
		lib.Egg1 = Item("Egg1", HB_ItemType.Egg);
		lib.Egg2 = Item("Egg2", HB_ItemType.Egg);
		lib.Egg3 = Item("Egg3", HB_ItemType.Egg);
		lib.Nut1 = Item("Nut1", HB_ItemType.BrownNut);
		lib.Nut2 = Item("Nut2", HB_ItemType.OrangeNut);
		lib.Nut3 = Item("Nut3", HB_ItemType.PurpleNut);
		lib.SCoin = Item("Scoin", HB_ItemType.SilverCoin);
		lib.GCoin = Item("Gcoin", HB_ItemType.GoldCoin);
		lib.Rocket = PowerUp("Rocket", PowerUpType.Rocket);
		lib.SuperMagnet = PowerUp("SuperMagnet", PowerUpType.SuperMagnet);
		lib.MagicHerb = PowerUp("MagicHerb", PowerUpType.MagicHerb);
		lib.MagicWand = PowerUp("MagicWand", PowerUpType.MagicWand);
		lib.BulletFlower = PowerUp("BulletFlower", PowerUpType.BulletFlower);
		lib.CrazyTrampoline = PowerUp("CrazyTrampoline", PowerUpType.CrazyTrampoline);
		lib.MiniCat = MiniCat();
		lib.Portal = Portal("Portal", HB_PortalType.Goal);
		lib.BossEnd = Portal("BossEnd", HB_PortalType.BossEnd);
		lib.CheckPoint = CheckPoint();
		lib.BossStand = BossStand();
		lib.Tutorial = Piece<HB_Tutorial>("Tutorial", HB_BattleObjectType.Tutorial, new Vector3(1, 10, 4), true).LocalRoot.gameObject;
		var bulletTrigger = Build.Object("BigBulletTrigger");
		bulletTrigger.AddComponent<BoxCollider>().isTrigger = true;
		bulletTrigger.AddComponent<BigBulletTrigger>();
		lib.BigBulletTrigger = bulletTrigger;
		return lib.gameObject;
	}

	// Where the follower (the camera, HeroFollower_dx = -5.7 ahead of the hero) marks the points at
	// which battle pieces act, measured along x from the follower; the hero runs toward -x.
	const float FollowerToHero = 5.7f;

	static GameObject HeroFollower()
	{
		var root = Build.Object("HeroFollower");
		var f = root.AddComponent<HB_HeroFollower>();
		var camera = Build.Add<Camera>("Main Camera", root.transform);
		camera.tag = "MainCamera";
		camera.orthographicSize = 4.5f;
		// The camera looks back along z, so the play area is seen with X reversed.
		camera.transform.localRotation = Quaternion.Euler(0, 180, 0);
		Transform At(string name, float aheadOfHero) => Build.Object(name, root.transform, new Vector3(FollowerToHero - aheadOfHero, 0, 0)).transform;
		f.WarningLocation = At("WarningLocation", 9);
		f.ScoreCalLocation = At("ScoreCalLocation", -3);
		f.ProjectileStartingLocation = At("ProjectileStartingLocation", 14);
		f.CoinFlipLocation = At("CoinFlipLocation", -2);
		f.ObstacleActivationLocation = At("ObstacleActivationLocation", 14);
		f.SharkJumpLocation = At("SharkJumpLocation", 6);
		f.DestroyLocation = At("DestroyLocation", -10);
		f.PortalLocation = At("PortalLocation", 3);
		f.BossStart = At("BossStart", 18);
		f.BossFinal = At("BossFinal", 12);

		var countDown = Build.Label("CountDown", root.transform, "3");
		countDown.SetActive(false);
		f.CountDownObject = countDown.AddComponent<CountDownBehaviour>();

		// Ready-go: the animated sprite, under a holder that it shows and hides, under a root that
		// the battle center takes off the follower while it plays.
		var readyRoot = Build.Object("ReadyRoot", root.transform);
		var holder = Build.Object("ReadyHolder", readyRoot.transform);
		holder.SetActive(false);
		var ready = Build.Sprite("Ready", holder.transform, "ready_go");
		var clip = new AnimationClip { name = "ReadyGo", length = 2f };
		clip.events = new[] { new AnimationEvent { functionName = "OnAnimComplte", time = clip.length } };
		var animation = ready.AddComponent<Animation>();
		animation.clip = clip;
		animation.AddClip(clip, clip.name);
		f.Ready = ready.AddComponent<ReadyStart>();

		// One picture for each tutorial point, shown while the game waits there.
		f.TuturialPicture = new GameObject[7];
		for (int i = 0; i < f.TuturialPicture.Length; i++)
		{
			f.TuturialPicture[i] = Build.Sprite("TutorialPicture_" + (i + 1), root.transform, "tutorial_" + (i + 1));
			f.TuturialPicture[i].SetActive(false);
		}
		return root;
	}
}
