/*
 * Holds the tunable power-up values for the shop: extra shield, extra super time, nut, coin and
 * star bonus factors, and crazy prolong time. These are reached through a lazily found or created
 * singleton. Awake registers the instance and forces keep-on-load. The first Start then marks the
 * object DontDestroyOnLoad, so the values survive scene changes.
 */
using UnityEngine;

public class HB_ShopPowerUpItemSetting : MonoBehaviour
{
    #region Singleton Definition
    [SerializeField]
    private bool _KeepOnLoad;
    [SerializeField]
    private bool _ReplacePrevious;   
    [SerializeField]
    private bool _Started;

    private static HB_ShopPowerUpItemSetting _Instance;
    void _Awake()
    {
        // This overrides the inspector value, so every instance is kept across scene loads once
        // Start runs.
        _KeepOnLoad = true;
    }
    void _Start()
    {

    }
    void Awake()
    {
        InitializeSingleton();
        _Awake();
    }

    void Start()
    {

        // The guard makes the keep-on-load step and _Start run only once per object.
        if (!_Started)
        {            
            if (_KeepOnLoad)
                DontDestroyOnLoad(gameObject);
            _Start();
            _Started = true;
        }
    }

    public static HB_ShopPowerUpItemSetting Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(HB_ShopPowerUpItemSetting)) as HB_ShopPowerUpItemSetting;
            }
            if (_Instance == null)
            {
                _Instance = new GameObject(typeof(HB_ShopPowerUpItemSetting).Name).AddComponent<HB_ShopPowerUpItemSetting>();
            }
            return _Instance;
        }

    }

    private void InitializeSingleton()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            // With _ReplacePrevious a new copy destroys the kept one and takes its place, along
            // with its own field values; otherwise the newcomer destroys itself.
            if (_ReplacePrevious)
            {
                 Destroy(_Instance.gameObject);
                 _Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }            
        }
    }
    #endregion

    #region Fields 
    //Extra shield when games is started.
    public int ExtraShield = 1;
    //SUPERTIME. "more time bonus when super mode gets activated.
    public float SuperPowerUp_Time_Extra = 3f; 

    //Score related   
    public float Nut_Percent_Bonus = 1.0f;          
    public float Coin_Percent_Bonus = 1.0f;      
    public float Star_Percent_Bonus = 1.0f;    

    //PARTY! parameter.
    public float Crazy_ProlongPeriod = 5.0f;
    #endregion
}
