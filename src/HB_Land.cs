/*
 * Awake names the object from its battle-object type and land type. The flags are plain data.
 */
using UnityEngine;

public class HB_Land: HB_BattleObject 
{
    public  HB_LandType LandType;
    public bool IsFirstLand;
    public bool AlreadyStepByHero;

    protected override void Awake()
    {
        name = BattleObjectType.ToString() + "_" + LandType.ToString(); 
    }
}
