/// <summary>
/// Classifies every object the hero can touch; the power-ups switch on this value.
/// </summary>
public enum HB_BattleObjectType 
{
	None,
	Land,
	Gap,			// Pit, bottomless pit
	Fatal,			// Fatal
	/// <summary>
	/// Pulled in by the magnet.
	/// </summary>
	Item,			// Original Collectable, mainly coin and nut
	PowerUpItem,	// MagicCharm 
	Obstacle,		// Hurdle, barrier
	Projectile,		// Shooted projectile
	/// <summary>
	/// Can be locked by homing shots and turned into coins by the wand.
	/// </summary>
	MiniCat,		// The original catch
	NinjaCat,		// People you need to lock, NormalNinja and Cannon,
	Shark,			// Shark jumping up and down in lakes/sea
	Boss,			// Final enemy
	Tutorial,		// TouchEvent
	Portal,			// Portal turning on mini-puzzle game
	CheckPoint,		// Indicator point for where mission begin and death spawn.
	BossStandPoint,	// A where boss actually shoot, launched portion
	Wall,			// Wall
	Ceiling,		// Ceiling
}
