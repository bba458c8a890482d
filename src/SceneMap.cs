/*
 * Nine scene identifiers, FlashScreen at 0 through Battle at 8.
 */
using UnityEngine;

public enum SceneMap
{
	FlashScreen, TapToStart, MainMenu, Comic, StageSelection, Management, Result, Loading, Battle
}
