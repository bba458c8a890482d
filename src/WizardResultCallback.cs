/*
 * Callback taking the parent control, its wizard argument and a WizardResult.
 */
using UnityEngine;
public delegate void WizardResultCallback(JS_UIControl parent, JS_WizardArg arg, WizardResult result);
