using UnityEngine;

/// <summary>
/// Prefab naming .
/// Comment inside prefab and scripts Meaning :
/// @tobe_assigned : Need Instantiate or assign value before use .
/// @runtime_value : Need Instantiate or assign value before use .
/// @compute_value : Need to be Serialize to be seen in Editor , but is not a key role in game 
/// @private_in_children : only marking for repetition , there is not role for this field in scripts 
/// @stay_deprecated : retained for compatiability .
/// 
/// PATH RULE : 
/// 	prefab = prefab 
/// 	explicitly return prefab 
/// 	no longer need get id from camp or object system 
/// 	Do Instantiate Right from Path 
/// </summary>
public class HB_PrefabNaming 
{
	// JSON TWEET Friend : collectible 
	public const string ItemSet = "ItemSet";
	/// <summary>
	/// These values must equal the text before the first underscore in marker names, since that
	/// text is the lookup key.
	/// </summary>
	public const string Egg1 = "Egg1";
	public const string Egg2 = "Egg2";
	public const string Egg3 = "Egg3";
	public const string Nut1 = "Nut1";
	public const string Nut2 = "Nut2";
	public const string Nut3 = "Nut3";
	public const string SCoin = "Scoin";
	public const string GCoin = "Gcoin";
	public const string  PowerUp = "PowerUp";
	public const string Rocket = "Rocket";
	public const string SuperMagnet = "SuperMagnet";
	public const string MagicHerb = "MagicHerb";
	public const string MagicWand = "MagicWand";
	public const string BulletFlower = "BulletFlower";
	public const string CrazyTrampoline = "CrazyTrampoline";
	
	// JSON TWEET Friend : Projectile 
	public const string Obstacle = "Obstacle";
	public const string Tall = "Tall";
	public const string Small = "Small";
	public const string MiniCat = "MiniCat";
	public const string Shark = "Shark";
	public const string Projectile = "Projectile";
	public const string ProjA = "ProjA";
	public const string ProjB = "ProjB";
	public const string ProjC = "ProjC";
	public const string ProjD = "ProjD";
	public const string ProjE = "ProjE";
	public const string ProjF = "ProjF";
	
	// JSON TWEET Friend : Land 
	public const string LandA = "LandA";
	public const string LandB = "LandB";
	public const string LandC = "LandC";
	public const string LandD = "LandD";
	public const string LandE = "LandE";
	public const string LandF = "LandF";
	public const string LandG = "LandG";
	public const string LandH = "LandH";
	public const string LandI = "LandI";
	public const string LandJ = "LandJ";
	public const string LandK = "LandK";
	/// <summary>
	/// HB_LandStructure compares child object names with this value to find gap markers.
	/// </summary>
	public const string Gap = "Gap";
	
	// JSON TWEET Friend : Global 
	public const string Portal = "Portal";
	public const string BossEnd = "BossEnd";
	public const string CheckPoint = "CheckPoint";
	public const string BossStand = "BossStand";
	public const string Tutorial = "Tutorial";
	public const string BigBulletTrigger = "BigBulletTrigger";
}
