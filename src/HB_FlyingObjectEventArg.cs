/*
 * Data carried by flying-object events: the trigger and available x positions plus the previous
 * span. The constructor leaves BufferIndex unset.
 */
using UnityEngine;

public class HB_FlyingObjectEventArg 
{
	public float TriggerPoint;
    public float AvailablePoint;
    public float PreviousSpan;
    public float BufferIndex;
    public HB_FlyingObjectEventArg(float availablePoint, float triggerPoint, float previousSpan)
    {
        AvailablePoint = availablePoint;
        TriggerPoint = triggerPoint;
        PreviousSpan = previousSpan;
    }
}
