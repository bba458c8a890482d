/*
 * Battle object linked to its other half. Its Awake override skips the base renaming.
 */
using UnityEngine;

public class HB_MiniCat : HB_BattleObject 
{
    public bool Up;
    public HB_MiniCat AnotherPart;

    protected override void Awake()
    {
    }
}
