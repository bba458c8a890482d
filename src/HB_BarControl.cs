/*
 * Shows a percentage as a partly revealed bar by sliding the hard clip window of a UIPanel
 * sideways. Awake switches the panel to hard clipping and copies the clip size from the panel,
 * overwriting the inspector values. SetBarPrecentage must be called after that: it clamps the
 * value to 0–100 and shifts the clip window's x by that share of the width.
 */
using UnityEngine;

public class HB_BarControl : MonoBehaviour {

    public UIPanel Bar;
    [SerializeField]
    private float _CurrentPercent;
    private float _TargetPercent;

    public float BarFillSpeed = 50f;

    public float _ClipWidth = 405;
    public float _ClipHeight = 105;

	void Awake () {
        //----------Reset Bar---------//
        if (Bar == null)
        {
            Bar = GetComponent<UIPanel>();
        }

        Bar.clipping = UIDrawCall.Clipping.HardClip;
        _ClipWidth = Bar.clipRange.z;
        _ClipHeight = Bar.clipRange.w;
    }

    void Update()
    {
        if (_TargetPercent > _CurrentPercent)
        {
        }
    }

    public void SetBarPrecentage(float percentage)
    {
        //Check Input.
        if (percentage < 0)
        {
            percentage = 0;
        }
        if (percentage > 100)
        {
            percentage = 100;
        }

        // Example with a 405 wide clip: 50 gives percentToClip 202.5, so x becomes -202.5. A value
        // of 0 puts x at -405, a full width to the left, and 100 puts it at 0.
        _TargetPercent = percentage;

        //((!)/max )           
        float percentToClip = _TargetPercent * _ClipWidth / 100;
        //Increase Clipping.
        float xPos = -1 * _ClipWidth + percentToClip;
        //Change Bar.
        Bar.clipRange = new Vector4(xPos, 0f, _ClipWidth, _ClipHeight);
    }



    [ContextMenu("TestSetBar")]
    public void TestSetBar()
    {
        SetBarPrecentage(_CurrentPercent);
    }
}
