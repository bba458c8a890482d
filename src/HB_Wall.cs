/*
 * Battle object subclass that keeps the inherited behaviour unchanged.
 */
using UnityEngine;

public class HB_Wall : HB_BattleObject 
{
}
