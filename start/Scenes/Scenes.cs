/*
 * Hands Engine each of nine SceneMap values, cast to int, with the Scenes method that builds that
 * scene; the builders are spread over the files of the partial class.
 */
using UnityEngine;

/// <summary>Registers a builder for each scene of SceneMap.</summary>
public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene((int)SceneMap.FlashScreen, FlashScreen);
		Engine.RegisterScene((int)SceneMap.TapToStart, TapToStart);
		Engine.RegisterScene((int)SceneMap.MainMenu, MainMenu);
		Engine.RegisterScene((int)SceneMap.Comic, Comic);
		Engine.RegisterScene((int)SceneMap.StageSelection, StageSelection);
		Engine.RegisterScene((int)SceneMap.Management, Management);
		Engine.RegisterScene((int)SceneMap.Result, Result);
		Engine.RegisterScene((int)SceneMap.Loading, Loading);
		Engine.RegisterScene((int)SceneMap.Battle, Battle);
	}
}
