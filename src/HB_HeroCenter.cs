using UnityEngine;

/// <summary>
/// Hero state, and the hits, pickups and power-ups the sensor reports.
/// </summary>
public class HB_HeroCenter : MonoBehaviour
{
    public event HB_HeroActionEvent OnCat;

    public Transform HeroBody;
    public Transform RendererRoot;

    private bool _Dead;
    public bool Dead
    {
        get { return _Dead; }
    }

    private bool _BossDefected;
    public bool BossDefected
    {
        get { return _BossDefected; }
    }

    public void StartImmuneMode(CallbackHandler callback, float duration)
    {
    }

    public void JumpOnCat(HB_MiniCat miniCat)
    {
    }

    public void TouchEnemy(HB_BattleObject battleObj)
    {
    }

    public void CollectItem(HB_Item item)
    {
    }

    public void TriggerPowerUp(HB_PowerUpItem powerUpItem)
    {
    }

    public void CrashWithLand(HB_Land land)
    {
    }
}
