/*
 * Serializable record pairing a Bouncer with a type name, a description and five ability values.
 */
using UnityEngine;

[System.Serializable]
public class HB_Character {

	public Bouncer _Bouncer;

	public string AnimalType;

	public string AbilityDescription = " Ability Description ";

	public float[] AbilityValues=new float[5];

	public HB_Character( Bouncer type)
	{

		_Bouncer = type;

		AbilityValues = new float[]{.01f,.02f,.03f,.04f,.05f};


	}

}
