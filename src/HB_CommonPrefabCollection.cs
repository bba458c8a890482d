/*
 * Maps string keys to prefab references set in the Inspector and keeps one instance as a singleton
 * that persists across scene loads. GetPrefab rebuilds the whole map whenever a key is missing,
 * then returns the prefab or null. Awake registers the singleton, and _Awake forces _KeepOnLoad
 * on. Start then marks the object DontDestroyOnLoad, and _Started guards that step.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is a design similar to HB_StageCommonResourceCollection, but use a factory pattern to create objects.
/// </summary>
public class HB_CommonPrefabCollection : MonoBehaviour {

    /// <summary>
    /// Prefab slots filled in the Inspector. SetupMapping files each one under a string key.
    /// </summary>
    public GameObject Egg1;
    public GameObject Egg2;
    public GameObject Egg3;
    public GameObject Nut1;
    public GameObject Nut2;
    public GameObject Nut3;
    public GameObject SCoin;
    public GameObject GCoin;
    public GameObject Rocket;
    public GameObject SuperMagnet;
    public GameObject MagicHerb;
    public GameObject MagicWand;
    public GameObject BulletFlower;
    public GameObject CrazyTrampoline;
    public GameObject MiniCat; // one part of a Mini SushiClub character. There are two parts, up and down.
    public GameObject Portal;
    public GameObject BossEnd;
    public GameObject CheckPoint;
    public GameObject BossStand;
    public GameObject Tutorial;
    public GameObject BigBulletTrigger;

    /// <summary>
    /// The serialized value is overwritten with true in _Awake.
    /// </summary>
    [SerializeField] bool _KeepOnLoad;
    [SerializeField] bool _ReplacePrevious;
    /// <summary>
    /// Serialized, so an object saved with this set skips the persistence step in Start.
    /// </summary>
    [SerializeField] bool _Started;

    /// <summary>
    /// Set by InitializeSingleton, or set lazily by the Instance getter.
    /// </summary>
    private static HB_CommonPrefabCollection _Instance;

    /// <summary>
    /// Starts empty and is filled on the first lookup miss.
    /// </summary>
    public Dictionary<string, GameObject> KeyToMold_map = new Dictionary<string, GameObject>();

    public GameObject GetPrefab(string key)
    {
        GameObject result = null;
        // A miss triggers a full rebuild. An unknown key therefore rebuilds the map on every call
        // and still returns null.
        if (!KeyToMold_map.ContainsKey(key))
        {
            SetupMapping();
        }
        if (KeyToMold_map.ContainsKey(key))
        {
            result = KeyToMold_map[key];
        }
        return result;
    }

    private void SetupMapping()
    {
        // A fresh dictionary means Add cannot hit a duplicate key left from an earlier build.
        // Empty Inspector slots are stored as null, so a key can be present yet return null.
        KeyToMold_map = new Dictionary<string,GameObject>();
        KeyToMold_map.Add("Egg1", Egg1);
        KeyToMold_map.Add("Egg2", Egg2);
        KeyToMold_map.Add("Egg3", Egg3);
        KeyToMold_map.Add("Nut1", Nut1);
        KeyToMold_map.Add("Nut2", Nut2);
        KeyToMold_map.Add("Nut3", Nut3);
        // The key is "Scoin" with a lowercase c, unlike the field name. Lookups are
        // case-sensitive, so "SCoin" misses; the same holds for "Gcoin".
        KeyToMold_map.Add("Scoin", SCoin);
        KeyToMold_map.Add("Gcoin", GCoin);
        KeyToMold_map.Add("Rocket", Rocket);
        KeyToMold_map.Add("SuperMagnet", SuperMagnet);
        KeyToMold_map.Add("MagicHerb", MagicHerb);
        KeyToMold_map.Add("MagicWand", MagicWand);
        KeyToMold_map.Add("BulletFlower", BulletFlower);
        KeyToMold_map.Add("CrazyTrampoline", CrazyTrampoline);
        KeyToMold_map.Add("MiniCat", MiniCat);
        KeyToMold_map.Add("Portal", Portal);
        KeyToMold_map.Add("BossEnd", BossEnd);
        KeyToMold_map.Add("CheckPoint", CheckPoint);
        KeyToMold_map.Add("BossStand", BossStand);
        KeyToMold_map.Add("Tutorial", Tutorial);
        KeyToMold_map.Add("BigBulletTrigger", BigBulletTrigger);

    }
    // =============================================================================
    // ------------------- Singleton Pattern Implementation ------------------
    // =============================================================================

    private void _Awake()
    {
        // Overrides the Inspector setting, so every instance that reaches Start is made
        // persistent.
        _KeepOnLoad = true;
    }

    private void _Start()
    {
    }

    #region Don't touch
    /// <summary>
    /// Singleton registration runs first, and _Awake runs afterwards whether or not this copy was
    /// kept.
    /// </summary>
    void Awake()
    {
        InitializeSingleton();
        // To define our own Awake event
        _Awake();
    }
    void Start()
    {
        if (!_Started)
        {
            if (_KeepOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
            // To define our own Start event
            _Start();

            _Started = true;
        }
    }

    /// <summary>
    /// This returns the THE instance of singleton class.
    /// </summary>
    public static HB_CommonPrefabCollection Instance
    {
        get
        {
            // Lookup order is the cached instance, then any loaded instance, then a new GameObject
            // named after the type. A newly created one has every prefab slot empty, so GetPrefab
            // on it returns null.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(HB_CommonPrefabCollection)) as HB_CommonPrefabCollection;
            }
            if (_Instance == null)
            {
                _Instance = new GameObject(typeof(HB_CommonPrefabCollection).Name).AddComponent<HB_CommonPrefabCollection>();
            }
            return _Instance;
        }
    }

    void InitializeSingleton()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            // _ReplacePrevious is read from the newcomer. When it is set, the old GameObject is
            // destroyed and the newcomer takes over. Otherwise the newcomer destroys its own
            // GameObject.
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
}
