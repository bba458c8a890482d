/*
 * Parameterless signature for pause notifications, returning nothing.
 */
using UnityEngine;

public delegate void PauseEventHandler();
