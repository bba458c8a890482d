/*
 * Callback signature passing the sender GameObject and a CallbackArg; the power-ups shown pass
 * null.
 */
using UnityEngine;

public delegate void CallbackHandler(GameObject sender, CallbackArg arg);
