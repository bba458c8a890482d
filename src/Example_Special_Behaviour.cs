using System.Collections.Generic;

using UnityEngine;

// an example of CallbackArg
public class Example_Special_CallbackArg : CallbackArg {}
// an example of BehaviourArg. It also a description of Special_Behaviour arguments.
public class Example_Special_BehaviourArg : ActionArg {
	
}
// an example for using Special_Behaviour
public class Example_Special_Behaviour : Special_Behaviour { 
    // read publicly available variable from ActionArg
    public	bool   		PublicField_1   = false;   // this is read publicly
	public	float  		PublicField_2   = 1000.0f; // this is read publicly
	// read runtime changeable variable from ActionArg
	     	bool   		_RunTimeField_1 = true; // this is read dynamically at runtime
	     	float  		_RunTimeField_2 = 10.0f;// this is read dynamically at runtime
	
	// called when the attached ActionController begin to Stack this ActionArg
	protected override void Stack ( ActionArg bArg )
	{
		
	}	
	// called when the attached ActionController begin to ReadArg by doing so.
	protected override void ReadArg ( ActionArg bArg )
	{

	}	
	/// <summary>
	/// Always true, so this example finishes on its first check.
	/// </summary>
	protected override bool CheckComplete ()
	{
		return true;
	}
	
	protected override void Perform_Special ()
	{
		Debug.Log(name +" - Perform_"+ Special_);
	}
	
	protected override void ResetOnComplete ()
	{
		Debug.Log(name +" - Perform_"+ Special_);
	}
}
