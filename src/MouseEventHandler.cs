/*
 * Mouse event signature: the sending GameObject plus a MouseEventArg.
 */
using UnityEngine;

public delegate void MouseEventHandler(GameObject sender, MouseEventArg arg);
