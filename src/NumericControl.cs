/*
 * Shows an integer as a row of digit objects by giving each one a material from a
 * NumericDisplaySet, filling Digits from the least significant digit upwards.
 */
using UnityEngine;
using System.Collections.Generic;


public class NumericControl : MonoBehaviour
{
	[SerializeField]
    private int _Value;
	
	public List<Transform> Digits;
    public NumericDisplaySet NumberSet;

    private void SetDigit(int i, int val)
    {
        // The material array is replaced with a single material for digit val.
        Digits[i].renderer.materials = new Material[1] { NumberSet.DigitalMat[val] };
    }

    [ContextMenu("SetValue")]
    private void SetValue()
    {
        int n = _Value;
        // Digits[0] gets the ones digit: 407 on four digits gives 7, 0, 4, 0, and digits beyond
        // Digits.Count are dropped.
        for (int i = 0; i < Digits.Count; i++)
        {
            int mod = n % 10;
            SetDigit(i, mod);
            n = n / 10;
        }
    }

    public void SetValue(int val)
	{
		_Value = val;
		SetValue();
	}
    
}
