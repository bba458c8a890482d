/*
 * Parameterless callback signature for battle events, returning nothing.
 */
using UnityEngine;

public delegate void BattleEventHandler ();
