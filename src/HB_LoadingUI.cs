/*
 * Holds a text label for the loading screen and shows messages in it through DisplayLoadingMsg.
 * Awake registers the singleton. Depending on the serialized flags, a newer copy either replaces
 * the old one or destroys itself. Start optionally keeps the object across scene loads.
 */
using UnityEngine;

public class HB_LoadingUI : MonoBehaviour {

    //Attribute Cache
    public GameObject LoadingMsg_text;


    //Function
    public void DisplayLoadingMsg(string msg)
    {
        LoadingMsg_text.SetLabel(msg);
    }


    #region Singleton Definition
    [SerializeField]
    private bool _KeepOnLoad;
    [SerializeField]
    private bool _ReplacePrevious;   
    [SerializeField]
    private bool _Started;

    private static HB_LoadingUI _Instance;
    public static HB_LoadingUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(HB_LoadingUI)) as HB_LoadingUI;
            }
            if (_Instance == null)
            {
                _Instance = new GameObject(typeof(HB_LoadingUI).Name).AddComponent<HB_LoadingUI>();
            }
            return _Instance;
        }

    }

    void _Awake() { }
    void _Start() { }

    void Awake()
    {
        InitializeSingleton();

        _Awake();
    }

    void Start()
    {

        // _Started is serialized, so an object saved with it set skips DontDestroyOnLoad and
        // _Start.
        if (!_Started)
        {
            if (_KeepOnLoad)
                DontDestroyOnLoad(gameObject);
            
            
            _Start();
            _Started = true;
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
            // With _ReplacePrevious the newest copy wins and the old object is destroyed; without
            // it the newcomer destroys itself.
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
