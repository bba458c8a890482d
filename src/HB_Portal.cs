/*
 * Portal that adds one position trigger in Start. When its parent passes the portal offset from
 * the hero, it reports to the battle center. The offset is static and rewritten by each portal.
 */
using UnityEngine;

public class HB_Portal : HB_BattleObject 
{
    public HB_PortalType PortalType;
    protected static float _PortalFreezeCamFlag;

   void PortalPointToFreezeCamera(GameObject sender, object arg)
    {
        HB_BattleCenter.Instance.ReportPortalCloseEnough();
    }

    protected override void Start()
    {
        base.Start();
        BattleObjectType = HB_BattleObjectType.Portal;
        _PortalFreezeCamFlag = HB_HeroFollower.Instance.PortalLocation.position.x - HB_HeroFollower.Instance.HeroLocation.position.x;
        TriggerEventCollection.Add(new HB_BattleObjectTriggerEventRecord(_PortalFreezeCamFlag, PortalPointToFreezeCamera));
    }
}
