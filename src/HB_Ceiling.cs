/*
 * Battle object subclass that declares nothing of its own.
 */
using UnityEngine;

public class HB_Ceiling : HB_BattleObject 
{
}
