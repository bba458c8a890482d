/*
 * WizardResult ends in Cancel, while WizardResult_enum has Close and Error after OK instead.
 */
using UnityEngine;

public enum WizardResult { None, OK, Cancel }
public enum WizardResult_enum { None, OK, Close, Error }
