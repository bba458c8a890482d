/*
 * Awake names the object from its battle-object type and power-up type.
 */
using UnityEngine;

public class HB_PowerUpItem : HB_BattleObject 
{
    public PowerUpType _PowerUpType;

    protected override void Awake()
    {
        name = BattleObjectType.ToString() + "_" + _PowerUpType.ToString();
    }
}
