/*
 * Base for hero power-ups, holding hero references, an effect prefab and a duration. Initialize
 * finds _HeroCenter on HeroBody, else on HeroRoot, when unset. CheckComplete returns true at once
 * unless a subclass overrides it.
 */
using UnityEngine;

public class HB_HeroAbility : Special_Behaviour 
{
	public HB_HeroSensor _HeroSensor;
	public HB_HeroCenter _HeroCenter;
	public Transform HeroRoot;
	public Transform HeroBody;
	public GameObject Effect;
	public float Duration;
	protected GameObject runtimeEffect;
	
	protected override void Initialize ()
	{
		if (_HeroCenter == null)
			_HeroCenter = HeroBody.GetComponent<HB_HeroCenter>();
		if (_HeroCenter == null)
			_HeroCenter = HeroRoot.GetComponent<HB_HeroCenter>();
		
	}
	
	protected override bool CheckComplete()
	{
		return true;
	}
	
	protected override void ReadArg (ActionArg bArg)
	{
		
	}
}
