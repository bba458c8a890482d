#define ST_DEBUG

using System.Collections;
using UnityEngine;

public class HB_ResultUI : JS_UIControl
{
    private enum ResultPhrase : int
    {
        NewRecord = 0,
        Rankup,
        Unlock,
        LevelUp,
        End
    }

    private int _PrevScore;
    private int _CurScore;

    private int _OldPlayerLevel;
    private int _NewPlayerLevel;

    private Bouncer? _UnlockedBouncer;

    public GameObject Loading;

    ResultPhrase _CurrentPhrase;
    bool _NewRecordViewed = false;
    bool _RankupViewed = false;
    bool _UnlockViewed = false;
    bool _LevelupViewed = false;
    bool _AllViewed = false;

    public JS_UIControl NewRecord_wizard;
    public JS_UIControl Rankup_wizard;
    public JS_UIControl Unlock_wizard;
    public JS_UIControl LevelUp_wizard;
    public JS_UIControl Current_wizard;

    public GameObject Ok_btn;
    public GameObject Share_btn;
    public GameObject NoThanks_btn;

#region UI event method
    public void Ok_btn_Click() 
    {
        #if ST_DEBUG
        Debug.Log("Ok_btn_Click");
        #endif

        MoveToNextPhrase(false);
    }

    public void Share_btn_Click() 
    {
        #if ST_DEBUG
        Debug.Log("Share_btn_Click");
        #endif

        MoveToNextPhrase(true);
    }

    public void NoThanks_btn_Click() 
    {
        #if ST_DEBUG
        Debug.Log("NoThanks_btn_Click");
        #endif

        MoveToNextPhrase(false);
    }

#endregion

    private bool Rankup_Achieved()
    {
        var facebookNotAvailiable = HB_UserAccount.Instance.HasFacebookBinding == false;
        var canNotUploadToRankingServer = facebookNotAvailiable;
        if (canNotUploadToRankingServer) {
            return false;
        }

        var isTutorialMode = HB_CurrentSession.Instance.MainStageSelected == 0;

        if (isTutorialMode) {
            return false;
        }

        var rankUp = RankingServices.Instance.RankUp;
        Debug.Log("Rankup_Achieved");
        return rankUp;
    }


    private void shareCallback(FBResult result)
    {
        Debug.Log("HB_ResultUI:shareCallback : " + result);
    }

    private void Share()
    {
        string stage = HB_CurrentSession.Instance.StageToShare;
        string score = _CurScore.ToString();

        switch (_CurrentPhrase)
        {
            case ResultPhrase.NewRecord:
                Debug.Log("Sharing " + _CurrentPhrase);
                int scoreGain = _CurScore - _PrevScore;
                string additionalPoint = scoreGain.ToString();

                FB.Feed(
                    string.Empty,
                    "http://games.example/herobouncer/googleplay", "Hero Bouncer",
                    "New Record",
                    "Yay! I have broken a new record at level " + stage + " in Hero Bouncer!\nI got " + score + " " +
                    "points..." +
                    additionalPoint + " " + "points more than my last record!\nClick on the image to " +
                    "play Hero Bouncer now!",
                    "http://games.example/herobouncer/fbicons/newrecord200x200.png",
                    string.Empty, string.Empty, string.Empty, string.Empty, null,
                    shareCallback);
                break;
            case ResultPhrase.Rankup:
                Debug.Log("Sharing " + _CurrentPhrase);
                string otherName = RankingServices.Instance.OtherRecord.playerName;
                string otherFacebookID = RankingServices.Instance.OtherRecord.facebookID;
                int scoreLead = RankingServices.Instance.MyRecord.experience - RankingServices.Instance.OtherRecord.experience;

                FB.Feed(
                    otherFacebookID,
                    "http://games.example/herobouncer/googleplay", "Hero Bouncer",
                    "Ranking Change",
                    otherName + ", I have beaten your score at level " + stage + "!\nI got " + score + " points..." + scoreLead + " points more than yours! Click on the image to challenge me now!",
                    "http://games.example/herobouncer/fbicons/rankup200x200.png",
                    string.Empty, string.Empty, string.Empty, string.Empty, null,
                    shareCallback);

                break;
            case ResultPhrase.Unlock:
                Debug.Log("Sharing " + _CurrentPhrase);
                int characterId = (int)_UnlockedBouncer.Value;
                string bouncerName = _UnlockedBouncer.ToString();
                string imageUrl = "http://games.example/herobouncer/fbicons/" + characterId.ToString("d2") + ".png";

                FB.Feed(
                    string.Empty,
                    "http://games.example/herobouncer/googleplay", "Hero Bouncer",
                    "Unlocked Bouncer",
                    "Yeah! I have unlocked " + bouncerName + " in Hero Bouncer successfully.\nClick on the image to play Hero Bouncer now!",
                    imageUrl,
                    string.Empty, string.Empty, string.Empty, string.Empty, null,
                    shareCallback);
                break;
            case ResultPhrase.LevelUp:
                Debug.Log("Sharing " + _CurrentPhrase);
                string level = _NewPlayerLevel.ToString();

                FB.Feed(
                    string.Empty,
                    "http://games.example/herobouncer/googleplay", "Hero Bouncer",
                    "Level Up",
                    "Yeah! I have raised to level " + level + " in Hero Bouncer!\nClick on the image to play Hero Bouncer now!",
                    "http://games.example/herobouncer/fbicons/levelup200x200.png",
                    string.Empty, string.Empty, string.Empty, string.Empty, null,
                    shareCallback);
                break;
        }
    }

    private IEnumerator BlockButtonMsg(float second) 
    {
        NGUI_Extension.SetBlockButtonEvent(Ok_btn, true);
        yield return new WaitForSeconds(1f);
        NGUI_Extension.SetBlockButtonEvent(Ok_btn, false);
    }

    private void MoveToNextPhrase(bool share) 
    {
        if (share) 
        {
            if (HB_UserAccount.Instance.FacebookInitialized)
            {
                Share();
            }
            else
            {
                FB.Init(Share);
            }

            SwitchButtonDisplay_Ok_btn();

            StartCoroutine(BlockButtonMsg(1f));

            return;
        }

        bool facebookEnabled = true && HB_UserAccount.Instance.HasFacebookBinding;

        if (facebookEnabled) {    
            SwitchButtonDisplay_Share_btn();
        }

        if (Current_wizard != null) {
            Current_wizard.Close(false);
        }

        AudioManager am = AudioManager.Instance;
        AudioManager.Instance.PlayMusic(am.WinGame_Audio, isLoop:false);

        if (!_NewRecordViewed && (_CurScore > _PrevScore)) {


            Loading.SetActive(false);

            var w = NewRecord_wizard as HB_NewRecord_Wizard;
            Current_wizard = w;
            OpenChildWizard(w);
            w.DisplayNewScore(_CurScore);

            _CurrentPhrase = ResultPhrase.NewRecord;
            _NewRecordViewed = true;

        } 
        else if (!_RankupViewed && Rankup_Achieved()) {

            Loading.SetActive(false);

            var w = Rankup_wizard as HB_RankUp_Wizard;
            Current_wizard = w;
            _CurrentPhrase = ResultPhrase.Rankup;
            w.Display();
            OpenChildWizard(w);

            _RankupViewed = true;
        }
        else if (!_UnlockViewed && _UnlockedBouncer != null) {

            Loading.SetActive(false);

            var w = Unlock_wizard as HB_UnlockBouncer_Wizard;
            Current_wizard = w;
            _CurrentPhrase = ResultPhrase.Unlock;
            OpenChildWizard(Unlock_wizard);
            w.DisplayBouncer(_UnlockedBouncer.Value);

            _UnlockViewed = true;
        }
        else if (!_LevelupViewed && _NewPlayerLevel > _OldPlayerLevel) {

            Loading.SetActive(false);

            int levelJump = _NewPlayerLevel - _OldPlayerLevel;

            var w = LevelUp_wizard as HB_LevelUp_Wizard;
            Current_wizard = w;
            _CurrentPhrase = ResultPhrase.LevelUp;
            OpenChildWizard(LevelUp_wizard);
            w.Display(_NewPlayerLevel, levelJump, HB_BattleResult.Instance.EggEarn);

            _LevelupViewed = true;
        }
        else {

            AudioManager.Instance.StopMusic();

            RankingServices.Instance.MyRecord = null;
            RankingServices.Instance.OtherRecord = null;

            int sceneToGoAfterComplete = HB_BattleResult.Instance.SceneToGoAfterComplete;

            LoadingControl.Instance.LoadLevelWithLoadingBackground(sceneToGoAfterComplete, (int)SceneMap.Loading);
        }
    }

    #region Standard Singleton iherited from MonoBehavior
    [SerializeField]
    private bool _KeepOnLoad;
    [SerializeField]
    private bool _ReplacePrevious;
    [SerializeField]
    private bool _Started;
    private static HB_ResultUI _Instance;
    public static HB_ResultUI Instance
    {
        get {
            if (_Instance == null) {
                _Instance = FindObjectOfType(typeof(HB_ResultUI)) as HB_ResultUI;
            }

            if (_Instance == null) {
                _Instance = new GameObject(typeof(HB_ResultUI).Name).AddComponent<HB_ResultUI>();
            }

            return _Instance;
        }
    }

    private void InitializeSingleton()
    {
        if (_Instance == null) {
            _Instance = this;
        }

        else if (_Instance != this) {

            if (_ReplacePrevious) {
                GameObject.Destroy(_Instance.gameObject);
                _Instance = this;
            }
            else {
                GameObject.Destroy(this.gameObject);
            }
        }
    }
    #endregion

    #region Instance Methods
    private void _Awake()
    {

        bool facebookNotAvailiable = false == HB_UserAccount.Instance.HasFacebookBinding;

        NGUI_Extension.RegButtonEvent(Share_btn, this.gameObject, UIButtonMessage.Trigger.OnClick, "Share_btn_Click");
        NGUI_Extension.RegButtonEvent(NoThanks_btn, this.gameObject, UIButtonMessage.Trigger.OnClick, "NoThanks_btn_Click");
        NGUI_Extension.RegButtonEvent(Ok_btn, this.gameObject, UIButtonMessage.Trigger.OnClick, "Ok_btn_Click");

        if (facebookNotAvailiable) {
            SwitchButtonDisplay_Ok_btn();
        }
    }

    [ContextMenu("SwitchButtonDisplay_Ok_btn")]
    private void SwitchButtonDisplay_Ok_btn() {
        Ok_btn.SetActive(true);
        Share_btn.SetActive(false);
        NoThanks_btn.SetActive(false);
    }

    [ContextMenu("SwitchButtonDisplay_Share_btn")]
    private void SwitchButtonDisplay_Share_btn() {
        Ok_btn.SetActive(false);
        Share_btn.SetActive(true);
        NoThanks_btn.SetActive(true);
    }

    private void _Start()
    {
        _PrevScore               = HB_BattleResult.Instance.PreviousBestScore;
        _CurScore                = HB_BattleResult.Instance.CurrentScore;
        _OldPlayerLevel          = HB_BattleResult.Instance.OldPlayerLevel;
        _NewPlayerLevel          = HB_BattleResult.Instance.NewPlayerLevel;
        _UnlockedBouncer         = HB_BattleResult.Instance.BouncerToUnlock;

        MoveToNextPhrase(false);
    }
    #endregion

    private void Awake()        { InitializeSingleton();                                     _Awake();               }
    private void Start()        { if (!_Started) { if (_KeepOnLoad) DontDestroyOnLoad(gameObject);   _Start(); _Started = true; } }
}
