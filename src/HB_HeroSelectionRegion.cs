/*
 * Turns a mouse click on a card's child region into a selection request on the parent
 * HB_HeroRecordControl, treating it as a click only when press and release lie within pressMargin
 * of each other, so drags over the grid do not select.
 */
using UnityEngine;

public class HB_HeroSelectionRegion : MouseEventListener
{
	public float pressMargin = 0.5f;
    public override void _OnMouseClick(GameObject sender, MouseEventArg arg)
    {
		Vector3 pressPos = arg.PressPosition;
		Vector3 mousePos = arg.MousePosition;
		
		float distance=(pressPos - mousePos).magnitude;
		
		
		if ( distance < pressMargin )
        {
            Debug.Log(transform.parent.name + " - " + arg.ToString());

            HB_HeroRecordControl record = transform.parent.GetComponent<HB_HeroRecordControl>();
            record.TryToSelect(this);

        }
    }
}
