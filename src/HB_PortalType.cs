/*
 * Three portal kinds, Crazy at 0 through BossEnd at 2.
 */
using UnityEngine;

public enum HB_PortalType
{
	Crazy,
	Goal,
	BossEnd,
}
