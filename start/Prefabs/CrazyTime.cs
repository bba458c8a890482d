using UnityEngine;

/// <summary>
/// Crazy time in plain working form: its scheduler (a run of coins and nuts ending at a goal
/// portal, which ends crazy time) and its background.
/// </summary>
public static partial class Prefabs
{
	static partial void RegisterCrazyTime()
	{
		Resources.Register("Stage/CrazyTime/CrazyScheduler_0", () => Scheduler("CrazyScheduler_0", "00003"));
		Resources.Register("Stage/CrazyTime/Background_Crazytime", () => Background("Background_Crazytime"));
	}
}
