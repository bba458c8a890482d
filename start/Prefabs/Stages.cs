using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The stages' level data in its plainest working form: the battle schedulers (the tutorial's
/// BattleScheduler_0 and one layout shared by every BattleScheduler_m_s), the boss schedulers, the
/// backgrounds, and the land structures they chain: the start, coins and nuts, a gap over a pit,
/// obstacles and a projectile, the goal portal, and the tutorial's points. Land structures hold
/// their markers as the editor's BatSetup leaves them: groups of empty markers named by prefab key
/// and number, ordered by x from largest to smallest, and gap markers that keep their trigger.
/// </summary>
public static partial class Prefabs
{
	// Heights, in the land structures' space: the top of the ground, and the height of the centre
	// of a hero running on it (HB_GameConfig.Hero_DY_ puts the hero just above it at the start).
	const float GroundTop = -3.3f;
	const float RunHeight = GroundTop + 0.5f;
	const float LandHeight = 8f;
	// How far a structure's fatal region reaches on past its end: the longest structure's length.
	const float FatalReach = 120f;

	static partial void RegisterStages()
	{
		Resources.Register("Stage/BattleScheduler/BattleScheduler_0", () => Scheduler("BattleScheduler_0", "453"));
		for (int m = 1; m <= HB_GameConfig.C_NormalStageMaxIndex; m++)
		{
			for (int s = 1; s <= HB_GameConfig.C_SubStageCount; s++)
			{
				string name = "BattleScheduler_" + m + "_" + s;
				// Main stages 4 and 5 have crazy trampolines (their 6) before their goal; stage 1-2 has
				// the power-ups (from 6) and 2-1 runs of hits (PowerUps.cs).
				bool crazy = m == 4 || m == 5;
				if (m == 1 && s == 2)
					Resources.Register("Stage/BattleScheduler/" + name, () => Scheduler(name, PowerUpSchedule, PowerUpStructures()));
				else if (m == 2 && s == 1)
					Resources.Register("Stage/BattleScheduler/" + name, () => Scheduler(name, HitsSchedule));
				else
					Resources.Register("Stage/BattleScheduler/" + name, () => crazy ? Scheduler(name, "63", TrampolineStructure()) : Scheduler(name, "0123"));
			}
			string boss = "BossScheduler_" + m;
			Resources.Register("Stage/BossScheduler/" + boss, () => BossScheduler(boss));
			string bossBackground = "BossBackground_S" + m;
			Resources.Register("Stage/BossBackground/S" + m, () => Background(bossBackground));
		}
		for (int m = 0; m <= HB_GameConfig.C_NormalStageMaxIndex; m++)
		{
			string name = "S" + m.ToString("d2");
			Resources.Register("Stage/Background/" + name, () => Background(name));
		}
	}

	static GameObject Background(string name)
	{
		var root = Build.Object(name);
		Plain("Sky", root.transform).transform.localScale = new Vector3(30, 20, 1);
		Plain("Hills", root.transform, new Vector3(0, -3, -1)).transform.localScale = new Vector3(30, 6, 1);
		return root;
	}

	/// <summary>
	/// A scheduler: the common library, its own specific collection, the first land structure
	/// and the structures that the schedule's digits pick: 0 coins and nuts, 1 a gap, 2 obstacles,
	/// 3 the goal portal, 4 and 5 the tutorial's gap and obstacle, and from 6 the scheduler's own.
	/// </summary>
	static GameObject Scheduler(string name, string schedule, params GameObject[] own)
	{
		var root = Build.Object(name);
		var scheduler = root.AddComponent<HB_BattleScheduler_Mode4>();
		scheduler.common = ((GameObject)Resources.Load("GlobalPrefab/CommonPrefabLib")).GetComponent<HB_CommonPrefabCollection>();
		scheduler.specific = SpecificPrefabs();
		scheduler.FirstLandStructure = StartStructure();
		scheduler.LandStructureCollection = new[]
		{
			CoinStructure(), GapStructure(false), ObstacleStructure(false), PortalStructure(), GapStructure(true), ObstacleStructure(true),
		}.Concat(own).ToArray();
		scheduler.Schedules = new[] { schedule };
		return root;
	}

	static HB_SpecificPrefabCollection SpecificPrefabs()
	{
		var specific = Build.Add<HB_SpecificPrefabCollection>("SpecificPrefabLib");
		specific.LandA = Land("LandA", 12, HB_LandType.Ground);
		specific.LandB = Land("LandB", 6, HB_LandType.Ground);
		specific.LandC = Land("LandC", 24, HB_LandType.Ground);
		specific.LandD = Land("LandD", 4, HB_LandType.Sky);
		specific.Small = Obstacle("Small", HB_ObstacleType.Small, 1);
		specific.Tall = Obstacle("Tall", HB_ObstacleType.Large, 2);
		specific.ProjA = Piece<HB_Projectile>("ProjA", HB_BattleObjectType.Projectile, new Vector3(0.8f, 0.6f, 4), true).LocalRoot.gameObject;
		var shark = Piece<HB_Shark>("Shark", HB_BattleObjectType.Shark, new Vector3(1, 1, 4), true);
		shark._Animation = shark.LocalRoot.gameObject.AddComponent<Animation>();
		shark._Animation.clip = new AnimationClip { name = "shark", length = 1.5f };
		specific.Shark = shark.LocalRoot.gameObject;
		return specific;
	}

	/// <summary>A land: its root is its top centre; the body reaches LandHeight down.</summary>
	static GameObject Land(string name, float width, HB_LandType type)
	{
		float height = type == HB_LandType.Sky ? 0.5f : LandHeight;
		return Piece<HB_Land>(name, HB_BattleObjectType.Land, new Vector3(width, height, 4), false,
			l => l.LandType = type, new Vector3(0, -height / 2, 0)).LocalRoot.gameObject;
	}

	/// <summary>An obstacle standing on the ground; its root is at the ground.</summary>
	static GameObject Obstacle(string name, HB_ObstacleType type, float height)
	{
		var obstacle = Piece<HB_Obstacle>(name, HB_BattleObjectType.Obstacle, new Vector3(1, height, 4), true,
			o => o.ObstacleType = type, new Vector3(0, height / 2, 0));
		obstacle._Animation = obstacle.LocalRoot.gameObject.AddComponent<Animation>();
		obstacle._Animation.clip = new AnimationClip { name = name, length = 1f };
		return obstacle.LocalRoot.gameObject;
	}

	/// <summary>
	/// A land structure reaching from maxSpan (where the hero comes in) down to minSpan, with its
	/// markers: (key, x, y) for each piece to clone, and the gaps (x, width) over pits.
	/// </summary>
	static GameObject Structure(string name, float maxSpan, float minSpan, (string Key, float X, float Y)[] markers, (float X, float Width)[] gaps = null)
	{
		var root = Build.Object(name);
		var structure = root.AddComponent<HB_LandStructure>();
		var span = root.GetComponent<SpanInfo>();
		span.MaxSpan = maxSpan;
		span.MinSpan = minSpan;
		var cloning = new List<GameObject>();
		foreach (var group in markers.GroupBy(m => m.Key))
		{
			var holder = Build.Object(group.Key, root.transform);
			int n = 0;
			foreach (var m in group.OrderByDescending(m => m.X))
				cloning.Add(Build.Object(group.Key + "_" + (n++).ToString("d2"), holder.transform, new Vector3(m.X, m.Y, 0)));
		}
		Build.Field(structure, "CloningTransform", cloning.OrderByDescending(g => g.transform.position.x).ToList());
		if (gaps != null)
		{
			var holder = Build.Object(HB_PrefabNaming.Gap, root.transform);
			int n = 0;
			foreach (var (x, width) in gaps)
			{
				var gap = Build.Object(HB_PrefabNaming.Gap + "_" + (n++).ToString("d2"), holder.transform, new Vector3(x, GroundTop, 0));
				gap.AddComponent<BoxCollider>().size = new Vector3(width, 2, 4);
				gap.collider.isTrigger = true;
				gap.AddComponent<HB_Gap>().BattleObjectType = HB_BattleObjectType.Gap;
			}
		}
		// The bottom of every pit and of the track: below the whole structure and on below those
		// after it, which are switched on only as the hero touches a land before them
		// (HB_BattleCenter.ReportLatestLand), so that any fall, into a pit or past a piece jumped
		// over, ends the game.
		var fatal = Build.Object("Fatal", root.transform, new Vector3((maxSpan + minSpan - FatalReach) / 2, GroundTop - 6, 0));
		fatal.AddComponent<BoxCollider>().size = new Vector3(maxSpan - minSpan + FatalReach, 1, 4);
		fatal.collider.isTrigger = true;
		fatal.AddComponent<HB_FatalRegion>().BattleObjectType = HB_BattleObjectType.Fatal;
		return root;
	}

	// Each structure has at least two ground lands: touching the second one of a structure brings
	// the next structure in (HB_BattleCenter.ReportLatestLand).
	static GameObject StartStructure() => Structure("Start", 8, -16, new[]
	{
		("LandA", 2f, GroundTop), ("LandA", -10f, GroundTop),
	});

	static GameObject CoinStructure() => Structure("Coins", 12, -12, new[]
	{
		("LandA", 6f, GroundTop), ("LandA", -6f, GroundTop),
		("Scoin", 8f, RunHeight), ("Scoin", 6f, RunHeight), ("Scoin", 4f, RunHeight), ("Gcoin", 1f, RunHeight),
		("Nut1", -2f, RunHeight), ("Nut2", -4f, RunHeight), ("Nut3", -6f, RunHeight), ("Egg1", -9f, RunHeight),
	});

	/// <summary>
	/// Ground, a pit 6 wide, and ground wider than a double jump, so that the hero lands on this
	/// structure's second land; the tutorial's stops before the pit for a jump.
	/// </summary>
	static GameObject GapStructure(bool tutorial) => Structure(tutorial ? "TutorialGap" : "Gap", 12, -30, new[]
	{
		("LandA", 6f, GroundTop), ("LandC", -18f, GroundTop),
	}.Concat(tutorial ? new[] { ("Tutorial", 3f, RunHeight) } : new (string, float, float)[0]).ToArray(),
		new[] { (-3f, 6f) });

	/// <summary>Two small obstacles close together and a projectile; the tutorial's has one obstacle.</summary>
	static GameObject ObstacleStructure(bool tutorial) => Structure(tutorial ? "TutorialObstacle" : "Obstacles", 12, -12, (tutorial
		? new[] { ("Tutorial", 3f, RunHeight), ("Small", 0f, GroundTop) }
		: new[] { ("Small", 6f, GroundTop), ("Small", 3f, GroundTop), ("ProjA", -10f, RunHeight) })
		.Concat(new[] { ("LandA", 6f, GroundTop), ("LandA", -6f, GroundTop) }).ToArray());

	static GameObject PortalStructure() => Structure("Goal", 12, -12, new[]
	{
		("LandA", 6f, GroundTop), ("LandA", -6f, GroundTop), ("Portal", 0f, RunHeight),
	});
}
