/*
 * Battle object that sets its type to Tutorial in Start, after the base Start.
 */
using UnityEngine;

public class HB_Tutorial : HB_BattleObject 
{
    protected override void Start()
    {
        base.Start();
        BattleObjectType = HB_BattleObjectType.Tutorial;
    }
}
