using System;
using UnityEngine;
// Outside arguments can only be transferred through BossFSMTrialAction.
// This callback facilitate action's conditional logic
public delegate void PositionTriggerHandler(GameObject sender, System.Object arg);

// Position Geq = ((status) => status >= arg)
public delegate bool PositionTriggerPredicate(float status);
