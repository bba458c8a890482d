using UnityEngine;

/// <summary>Registers each prefab that Resources.Load and LoadAll ask for.</summary>
public static partial class Prefabs
{
	public static void Register()
	{
		RegisterGlobal();
		RegisterHeroes();
		RegisterStages();
		RegisterBosses();
		RegisterCrazyTime();
	}

	static partial void RegisterGlobal();
	static partial void RegisterHeroes();
	static partial void RegisterStages();
	static partial void RegisterBosses();
	static partial void RegisterCrazyTime();
}
