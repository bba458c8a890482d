/*
 * Battle object that carries a check-point type value and inherits its behaviour unchanged.
 */
using UnityEngine;

public class HB_CheckPoint: HB_BattleObject 
{
    public HB_CheckPointType _CheckPointType;
}
