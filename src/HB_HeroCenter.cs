using UnityEngine;

/// <summary>
/// Hero state, and the hits, pickups and power-ups the sensor reports.
/// </summary>
public class HB_HeroCenter : MonoBehaviour, IPausable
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

    /// <summary>
    /// The hero's size before any growth power-up, which the growth returns to.
    /// </summary>
    private Vector3 _OriginalScale;

    private bool _Immune;
    private float _ImmuneEndTime;
    private CallbackHandler _ImmuneCallback;

    void Awake()
    {
        RegPausableEvent();
    }

    void Start()
    {
        _OriginalScale = HeroBody.localScale;
        HB_BattleCenter.Instance.OnFallToPit += _OnFallToPit;
        HB_BattleCenter.Instance.OnBossJustDefected += _OnBossJustDefected;
    }

    /// <summary>
    /// Immunity ends Duration seconds of play after it starts; time spent paused does not count.
    /// </summary>
    void Update()
    {
        if (!_Immune || PauseResumeControl.Instance.Paused || Time.time < _ImmuneEndTime)
            return;

        _Immune = false;
        if (_ImmuneCallback != null)
        {
            CallbackHandler callback = _ImmuneCallback;
            _ImmuneCallback = null;
            callback(gameObject, null);
        }
    }

    public void StartImmuneMode(CallbackHandler callback, float duration)
    {
        _Immune = true;
        _ImmuneEndTime = Time.time + duration;
        _ImmuneCallback = callback;
    }

    /// <summary>
    /// Landing on a cat's upper part bounces the hero (listeners of OnCat) and scores the cat.
    /// </summary>
    public void JumpOnCat(HB_MiniCat miniCat)
    {
        AudioManager.Instance.PlaySoundEffect(AudioManager.Instance.JumpOverMonsters_SoundEffect);
        HB_BattleResult.Instance.AddPoint(HB_LevelParameterCenter.Instance.AppliedParamter.MiniCat_DefectPoints);
        if (OnCat != null)
            OnCat(gameObject, new HeroEventArg());
    }

    /// <summary>
    /// One shield is lost per hit, followed by Immune_Duration seconds in which hits cost nothing.
    /// The hit that empties the shield is reported by the battle result, and the hero dies.
    /// </summary>
    public void TouchEnemy(HB_BattleObject battleObj)
    {
        if (_Dead || _Immune)
            return;

        AudioManager.Instance.PlaySoundEffect(AudioManager.Instance.GetHit_SoundEffect);
        if (HB_BattleResult.Instance.ReduceShield())
            StartImmuneMode(null, HB_LevelParameterCenter.Instance.AppliedParamter.Immune_Duration);
        else
            _Dead = true;
    }

    /// <summary>
    /// Coins and nuts count by the level's values (a gold coin's worth is applied in the coin
    /// total), eggs one each; their points follow from these counts. The item leaves play.
    /// </summary>
    public void CollectItem(HB_Item item)
    {
        HB_LevelParameter param = HB_LevelParameterCenter.Instance.AppliedParamter;
        HB_BattleResult result = HB_BattleResult.Instance;
        AudioManager am = AudioManager.Instance;
        switch (item.ItemType)
        {
            case HB_ItemType.SilverCoin:
                result.AddSilverCoinCollected(param.Silver_Coin_Value);
                am.PlaySoundEffect(am.CollectCoin_SoundEffect);
                break;
            case HB_ItemType.GoldCoin:
                result.AddGoldCoinCollected(1);
                am.PlaySoundEffect(am.CollectCoin_SoundEffect);
                break;
            case HB_ItemType.BrownNut:
                result.AddNutCollected(param.BrownNut_Nuts);
                am.PlaySoundEffect(am.CollectItem_SoundEffect);
                break;
            case HB_ItemType.OrangeNut:
                result.AddNutCollected(param.OrangeNut_Nuts);
                am.PlaySoundEffect(am.CollectItem_SoundEffect);
                break;
            case HB_ItemType.PurpleNut:
                result.AddNutCollected(param.PurpleNut_Nuts);
                am.PlaySoundEffect(am.CollectItem_SoundEffect);
                break;
            case HB_ItemType.Egg:
                result.AddEggCollected(1);
                am.PlaySoundEffect(am.CollectItem_SoundEffect);
                break;
        }
        item.RendererOff();
        item.collider.enabled = false;
    }

    /// <summary>
    /// A power-up scores and starts its ability with the level's time and factors, and the ability
    /// ends by itself; a crazy trampoline scores and fills the crazy bar by one. The item leaves
    /// play.
    /// </summary>
    public void TriggerPowerUp(HB_PowerUpItem powerUpItem)
    {
        HB_LevelParameter param = HB_LevelParameterCenter.Instance.AppliedParamter;
        AudioManager.Instance.PlaySoundEffect(AudioManager.Instance.PowerUp_SoundEffect);
        switch (powerUpItem._PowerUpType)
        {
            case PowerUpType.Rocket:
                HB_BattleResult.Instance.AddPoint(param.Rocket_Points);
                HeroBody.GetComponentInChildren<HB_Rocket_PowerUp>().Start_Special(null, param.Rocket_Time, param.Rocket_SpeedUpFactor);
                break;
            case PowerUpType.SuperMagnet:
                HB_BattleResult.Instance.AddPoint(param.SuperMagnet_Points);
                HeroBody.GetComponentInChildren<HB_SuperMagnet_PowerUp>().Start_Special(null, param.SuperMagnet_Time, param.SuperMagnet_AttractionSpeed);
                break;
            case PowerUpType.MagicHerb:
                HB_BattleResult.Instance.AddPoint(param.MagicHerb_Points);
                HeroBody.GetComponentInChildren<HB_MagicHerb_PowerUp>().Start_Special(null, _OriginalScale, param.MagicHerb_Time, param.MagicHerb_EnlargeRatio, param.MagicHerb_EnlargeSpeed);
                break;
            case PowerUpType.MagicWand:
                HB_BattleResult.Instance.AddPoint(param.MagicWand_Points);
                HeroBody.GetComponentInChildren<HB_MagicWand_PowerUp>().Start_Special(null, param.MagicWand_Time);
                break;
            case PowerUpType.BulletFlower:
                HB_BattleResult.Instance.AddPoint(param.BulletFlower_Points);
                HeroBody.GetComponentInChildren<HB_BulletPower_PowerUp>().Start_Special(_OnBulletHitCat, param.BulletFlower_Time);
                break;
            case PowerUpType.CrazyTrampoline:
                HB_BattleResult.Instance.AddPoint(param.CrazyTrampoline_Points);
                HB_BattleCenter.Instance.CollectCrazyTrampoline(1);
                break;
        }
        powerUpItem.RendererOff();
        powerUpItem.collider.enabled = false;
    }

    /// <summary>
    /// A mini cat shot by the flower is defeated: it scores as one jumped on, leaves sight, and
    /// neither of its parts acts again.
    /// </summary>
    private void _OnBulletHitCat(GameObject target, CallbackArg arg)
    {
        HB_MiniCat cat = target.GetComponent<HB_MiniCat>();
        cat.CrashedBefore = true;
        cat.AnotherPart.CrashedBefore = true;
        cat.RendererOff();
        HB_BattleResult.Instance.AddPoint(HB_LevelParameterCenter.Instance.AppliedParamter.MiniCat_DefectPoints);
    }

    /// <summary>
    /// Only sky land breaks, and only while the growth power-up is working.
    /// </summary>
    public void CrashWithLand(HB_Land land)
    {
        HB_MagicHerb_PowerUp herb = HeroBody.GetComponentInChildren<HB_MagicHerb_PowerUp>();
        if (herb == null || !herb.enabled || land.LandType != HB_LandType.Sky)
            return;

        land.RendererOff();
        land.collider.enabled = false;
    }

    private void _OnFallToPit()
    {
        _Dead = true;
    }

    private void _OnBossJustDefected()
    {
        _BossDefected = true;
    }

    public void RegPausableEvent()
    {
        PauseResumeControl.Instance.OnPause += OnPause;
        PauseResumeControl.Instance.OnResume += OnResume;
    }

    public void OnPause()
    {
    }

    public void OnResume(PauseResumeArgs args)
    {
        _ImmuneEndTime += args.ElapseTime;
    }
}
