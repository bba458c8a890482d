/*
 * Four obstacle constraint values, All at 0 through Gap at 3.
 */
using UnityEngine;

public enum ObstacleContrain 
{
	All, 
	Small, 
	Tall, 
	Gap
}
