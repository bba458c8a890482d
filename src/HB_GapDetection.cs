/*
 * Remembers the latest gap and ground land the hero's trigger has entered, and tells whether the
 * hero is over a gap. Ground land is also reported to the battle center as it is found, and the
 * recorded gap is cleared when crazy-time preparation completes.
 */
using UnityEngine;

public class HB_GapDetection : MonoBehaviour {
    public Transform HeroRoot;

    HB_Gap _LatestDetectedGap;
    HB_Land _LatestDetectedLand;

    void Start()
    {
        HB_BattleCenter.Instance.OnCrazyTimePreparationComplete += new BattleEventHandler(_OnCrazyTimePreparationComplete);
    }

    public bool IsOnGapRegion()
    {
        // True only when both are known and the gap lies left of the land; for example gap x=10
        // and land x=14 gives true, while gap x=16 gives false.
        if (_LatestDetectedGap != null && _LatestDetectedLand != null)
        {
            float gapX = _LatestDetectedGap.transform.position.x;
            float landX = _LatestDetectedLand.transform.position.x;
            if (gapX < landX)
            {
                return true;
            }
        }
        return false;
    }

    void OnTriggerEnter(Collider other)
    {
        if(HB_BattleCenter.Instance.CrazyMode == true)
            return;

        HB_Gap gap = other.GetComponent<HB_Gap>();
        if (gap != null)
        {
            _LatestDetectedGap = gap;
        }

        HB_Land newLand = other.GetComponent<HB_Land>();
        if (newLand != null && newLand.LandType == HB_LandType.Ground)
        {
            _LatestDetectedLand = newLand;
            HB_BattleCenter.Instance.ReportLatestLand(newLand);
        }

    }

	public void _OnCrazyTimePreperationStart()
	{

	}
	
	public void _OnCrazyTimePreparationComplete()
	{
        _LatestDetectedGap = null;
		
	}
	
	public void _OnCrazyTimeTerminationStart()
	{
		
		
	}
	public void _OnCrazyTimeTerminationComplete()
	{
		
	}



}
