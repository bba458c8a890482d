/*
 * Turns trigger contacts with battle objects into hero reactions. Each object is handled only on
 * its first contact, then dispatched by type to the hero center or the battle center. The last gap
 * passed is kept, so a fatal region can report which pit the hero fell into.
 */
using UnityEngine;

public class HB_HeroSensor : MonoBehaviour 
{
    public Transform HeroRoot;
    [SerializeField]
    public HB_HeroCenter _HeroCenter;
    [SerializeField]
    public HB_HeroAction _HeroAction;
    /// <summary>
    /// The last gap object touched. It stays until another gap replaces it, and it is null if a
    /// fatal region comes before any gap.
    /// </summary>
    [SerializeField]
    protected HB_Gap _PreviousGap;

    private bool _CrashingSkyWall = false;
    public bool CrashingSkyWall
    {
        get { return _CrashingSkyWall; }
    }

    public void Update()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        // Colliders without HB_BattleObject are passed over.
        HB_BattleObject battleObj = other.GetComponent<HB_BattleObject>();
        if (battleObj != null)
        {
            CrashingObject(battleObj);
        }
    }

    private void CrashingObject(HB_BattleObject battleObj)
    {
        // CrashedBefore is set before the object is handled, so a second trigger entry with the
        // same object has no effect.
        if (battleObj.CrashedBefore == false)
        {
            battleObj.CrashedBefore = true;
            switch (battleObj.BattleObjectType)
            {
                case HB_BattleObjectType.MiniCat:
                    {
                        HB_MiniCat miniCat = battleObj as HB_MiniCat;
                        if (miniCat != null)
                        {
                            // A cat that is Up is stomped; otherwise touching it counts as hitting
                            // an enemy.
                            if (miniCat.Up == true)
                            {
                                _HeroCenter.JumpOnCat(miniCat);
                                
                            }
                            else
                            {
                                _HeroCenter.TouchEnemy(miniCat);
                            }
                            // The cat's other part is marked too, so touching it next brings no
                            // second reaction.
                            miniCat.AnotherPart.CrashedBefore = true;

                        }
                    }
                    break;

                case HB_BattleObjectType.None:
                    break;
                case HB_BattleObjectType.Gap:
                    // The cast gives null if the object is not an HB_Gap, and null then stands as
                    // the last known gap.
                    _PreviousGap = battleObj as HB_Gap;
                    break;
                case HB_BattleObjectType.Fatal:
                    // Reports the fatal region together with the last gap passed, which may be
                    // null.
                    HB_BattleCenter.Instance.ReportFallToPitRegion(_PreviousGap);
                    
                    break;
                case HB_BattleObjectType.Item:
                    {
                        HB_Item item = battleObj as HB_Item;
                        _HeroCenter.CollectItem(item);

                    }
                    break;
                case HB_BattleObjectType.PowerUpItem:
                    {
                        HB_PowerUpItem powerUpItem = battleObj as HB_PowerUpItem;
                        _HeroCenter.TriggerPowerUp(powerUpItem);
                    }
                    break;
                case HB_BattleObjectType.Projectile:
                    {
                        _HeroCenter.TouchEnemy(battleObj);

                    }
                    break;
                case HB_BattleObjectType.Shark:
                    {
                        _HeroCenter.TouchEnemy(battleObj);

                    }
                    break;
                case HB_BattleObjectType.Obstacle:
                    {
                        _HeroCenter.TouchEnemy(battleObj);

                    }
                    break;
                case HB_BattleObjectType.Portal:
                    {
                        HB_Portal portal = battleObj as HB_Portal;
                        // Only goal portals are reported; any other portal is just marked as
                        // crashed.
                        if (portal.PortalType == HB_PortalType.Goal)
                        {
                            HB_BattleCenter.Instance.ReportJumpToPortal();
                        }
                    }
                    break;
                case HB_BattleObjectType.Tutorial:
                    {
                        HB_BattleCenter.Instance.ReportTriggerTutorial();
                    }
                    break;

                case HB_BattleObjectType.Wall:
                    {
                        // Latches true; this class never sets it back.
                        _CrashingSkyWall = true;
                    }
                    break;
            }


        }
    }
}
