/*
 * Carries the lucky wheel's landed region value to the result wizard; it defaults to -1 until it
 * is set.
 */
using UnityEngine;

public class HB_LuckyWheelResultArg : JS_WizardArg {

	public int Result = -1;
}
