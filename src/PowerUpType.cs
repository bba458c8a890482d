/*
 * Six power-up kinds, Rocket at 0 through CrazyTrampoline at 5.
 */
using UnityEngine;

public enum PowerUpType
{
	Rocket, 				// Hero
	SuperMagnet,
	MagicHerb,
	MagicWand,
	BulletFlower,
	CrazyTrampoline,
}
