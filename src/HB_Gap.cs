/*
 * Sets the type to Gap in Start. Awake has already named the object from the earlier value.
 */
using UnityEngine;

public class HB_Gap : HB_BattleObject 
{
    protected override void Start()
    {
        BattleObjectType = HB_BattleObjectType.Gap;
    }
}
