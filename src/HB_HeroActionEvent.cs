/*
 * Hero event signature: the sending GameObject plus a HeroEventArg.
 */
using UnityEngine;

public delegate void HB_HeroActionEvent (GameObject sender, HeroEventArg arg);
