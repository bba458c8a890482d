/*
 * Holds inspector references to two button objects and one label.
 */
using UnityEngine;

public class ReflectField : MonoBehaviour {
	public GameObject Field_A_btn;
	public GameObject Field_B_btn;
	public GameObject Field_C_label;
	
	public ReflectField ()
	{
	}
}
