/*
 * Holds the digit materials that NumericControl indexes by digit value.
 */
using UnityEngine;

public class NumericDisplaySet : MonoBehaviour 
{
    public Material[] DigitalMat;

}
