/*
 * Boss event signature: the sending GameObject plus a BossEventArg.
 */
using UnityEngine;

public delegate void HB_BossActionEvent (GameObject sender, BossEventArg arg);
