using UnityEngine;

/// <summary>
/// Crazy time in plain working form: its schedulers (runs of coins and nuts ending at a goal
/// portal, which ends crazy time: the first longer than crazy time lasts, the second short) and
/// its background; and the crazy trampolines that a stage places to start it.
/// </summary>
public static partial class Prefabs
{
	static partial void RegisterCrazyTime()
	{
		Resources.Register("Stage/CrazyTime/CrazyScheduler_0", () => Scheduler("CrazyScheduler_0", "00003"));
		Resources.Register("Stage/CrazyTime/CrazyScheduler_1", () => Scheduler("CrazyScheduler_1", "03"));
		Resources.Register("Stage/CrazyTime/Background_Crazytime", () => Background("Background_Crazytime"));
	}

	/// <summary>Five crazy trampolines in a row (the level's CrazyTimeRequirement) on the first land.</summary>
	static GameObject TrampolineStructure() => Structure("Trampolines", 12, -12, new[]
	{
		("LandA", 6f, GroundTop), ("LandA", -6f, GroundTop),
		("CrazyTrampoline", 9f, RunHeight), ("CrazyTrampoline", 8f, RunHeight), ("CrazyTrampoline", 7f, RunHeight),
		("CrazyTrampoline", 6f, RunHeight), ("CrazyTrampoline", 5f, RunHeight),
	});
}
