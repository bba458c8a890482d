/*
 * Awake names the object as its battle type, an underscore, then its item type.
 */
using UnityEngine;

public class HB_Item : HB_BattleObject 
{
    public HB_ItemType ItemType;

    protected override void Awake()
    {
        name = BattleObjectType.ToString() + "_" + ItemType.ToString();
    }
}
