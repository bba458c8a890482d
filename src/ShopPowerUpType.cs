/*
 * Nine shop power-up kinds, Shield at 0 through Gift at 8.
 */
using UnityEngine;

public enum ShopPowerUpType 
{
	Shield,
	SuperPowerUp,
	ShapeSwift,
	Nuts,
	CoinsDouble,
	StarDouble,
	CrazyStart,
	CrazyProlong,
	Gift,
}
