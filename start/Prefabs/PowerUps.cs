using UnityEngine;

/// <summary>
/// The land structures that carry the power-up items (from the common prefab library) in the
/// stages' layouts, each with room and what its ability works on: the rocket's long run, coins
/// out of reach for the magnet, the herb's run, obstacles and a mini cat for the wand, a mini cat
/// for the flower. Stage 1-2 plays them one after another; stage 2-1 is a run of hits.
/// </summary>
public static partial class Prefabs
{
	// Schedule digits of the power-up structures, after the common ones (0 to 5).
	const string PowerUpSchedule = "67893";
	const string HitsSchedule = "2223";

	static GameObject[] PowerUpStructures() => new[] { RocketStructure(), MagnetStructure(), WandStructure(), FlowerStructure() };

	/// <summary>Flat ground far enough for the rocket's run and its slowing down.</summary>
	static GameObject RocketStructure() => Structure("RocketRun", 12, -108, new[]
	{
		("Rocket", 8f, RunHeight),
		("LandC", 0f, GroundTop), ("LandC", -24f, GroundTop), ("LandC", -48f, GroundTop), ("LandC", -72f, GroundTop), ("LandC", -96f, GroundTop),
	});

	/// <summary>
	/// Coins high above the run, out of a running hero's reach, for the magnet; the herb after the
	/// magnet's time, with sky land just over a running hero's head before it (a jump lands on it)
	/// and after it, where the grown hero meets it.
	/// </summary>
	static GameObject MagnetStructure() => Structure("MagnetRun", 12, -48, new[]
	{
		("SuperMagnet", 8f, RunHeight),
		("Scoin", 2f, RunHeight + 3), ("Scoin", 0f, RunHeight + 3), ("Scoin", -2f, RunHeight + 3),
		("LandD", -20f, GroundTop + 2), ("MagicHerb", -30f, RunHeight), ("LandD", -40f, GroundTop + 2),
		("LandC", 0f, GroundTop), ("LandC", -24f, GroundTop), ("LandA", -42f, GroundTop),
	});

	/// <summary>Two small obstacles and a mini cat, close behind the wand.</summary>
	static GameObject WandStructure() => Structure("WandRun", 12, -24, new[]
	{
		("MagicWand", 8f, RunHeight), ("Small", 2f, GroundTop), ("Small", -4f, GroundTop), ("MiniCat", -10f, RunHeight),
		("LandC", 0f, GroundTop), ("LandA", -18f, GroundTop),
	});

	/// <summary>A mini cat in the flower's sight.</summary>
	static GameObject FlowerStructure() => Structure("FlowerRun", 12, -24, new[]
	{
		("BulletFlower", 8f, RunHeight), ("MiniCat", -6f, RunHeight),
		("LandC", 0f, GroundTop), ("LandA", -18f, GroundTop),
	});
}
