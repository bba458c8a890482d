/*
 * Client-side game services for a Unity game. MessageServices and RankingServices are scene
 * singletons that build form-posted actions for one server endpoint. They hand each action to
 * ServerServicesManager with a callback that stores the parsed reply in public fields, clears any
 * in-flight flag, and then forwards the same sender, args and result to the caller's optional
 * second callback. The player's id comes from HB_UserAccount, and ranking actions also read the
 * stage and score from HB_CurrentSession and HB_BattleResult. StaticData holds price and unlock
 * tables indexed by enum values, seeded with defaults that server JSON can overwrite;
 * PlayerPrefsSerializer keeps objects and textures as base64 strings in PlayerPrefs, and
 * Transaction is a fixed catalogue of purchase offers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using HeroBouncerV3;

/// <summary>
/// Holds the player's message records and sends message actions; only the getMessages path changes
/// Msg, while the other actions just log and forward the result.
/// </summary>
public class MessageServices : MonoBehaviour
{
    /// <summary>
    /// Resolved on every read through ServerServicesManager.ServerBase, so a base chosen there
    /// applies to the next request; every action posts to this endpoint with its name in the action
    /// field.
    /// </summary>
    private static string C_BaseStr { get { return ServerServicesManager.ServerBase("http://api.gameserver.example/dev/hb.php?"); } }

    /// <summary>
    /// Replaced as a whole by each successful getMessages reply, so a caller holding the old list
    /// keeps records whose wait handles have already been cleaned.
    /// </summary>
    public List<sr_MessageRecord> Msg = new List<sr_MessageRecord>();

    /// <summary>
    /// True from AskForMessageRecords until the getMessages callback runs or the request is skipped
    /// for a null id; while it is true, further asks are dropped without calling their callback.
    /// </summary>
    private bool _Asking;

    #region singleton
    /// <summary>
    /// When true, Start passes this GameObject to DontDestroyOnLoad so the service survives scene
    /// loads.
    /// </summary>
    [SerializeField]
    private bool _KeepOnLoad;
    /// <summary>
    /// Decides which duplicate survives in InitializeSingleton: true keeps the newest instance,
    /// false keeps the existing one.
    /// </summary>
    [SerializeField]
    private bool _ReplacePrevious;
    /// <summary>
    /// Lets Start run its setup once; because it is serialized, a value saved as true in the scene
    /// skips that setup entirely.
    /// </summary>
    [SerializeField]
    private bool _Started;

    // Singleton instance of this class.
    private static MessageServices _Instance;

    /// <summary>
    /// Resolves lazily: first the cached field, then a scene search, and last a new GameObject
    /// named after the class with a fresh component, so callers get a component even when none was
    /// placed in the scene.
    /// </summary>
    public static MessageServices Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(MessageServices)) as MessageServices;
            }

            if (_Instance == null)
            {
                _Instance = new GameObject(typeof(MessageServices).Name).AddComponent<MessageServices>();
            }

            return _Instance;
        }
    }

    /// <summary>
    /// Called from Awake. When another instance exists, either its GameObject is destroyed and this
    /// one takes its place, or this GameObject is destroyed; Unity defers the destruction to the
    /// end of the frame, so the losing object still finishes its Awake.
    /// </summary>
    private void InitializeSingleton()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            if (_ReplacePrevious)
            {
                Destroy(_Instance.gameObject);
                _Instance = this;
            }
            else
            {
                Destroy(gameObject);
                return;
            }
        }
    }
    #endregion

    /// <summary>
    /// Uses List.Remove, so the first record equal under the record type's default equality is
    /// removed; a null record or one not in the list returns false.
    /// </summary>
    public bool RemoveMessageRecord(sr_MessageRecord record)
    {
        bool result = false;
        if ( Msg != null && record != null ){
            result = Msg.Remove(record);
        }
        return result;
    }
    
    /// <summary>
    /// Empties the list without calling CleanWaitHandle on the cleared records, which the
    /// getMessages refresh does.
    /// </summary>
    public void RemoveAllMessageRecords()
    {
        Msg.Clear();
    }

    /// <summary>
    /// Starts a getMessages fetch unless one is already pending; a dropped call never invokes
    /// secondCallback, so nothing signals that caller.
    /// </summary>
    public void AskForMessageRecords(ServicesCallback secondCallback)
    {
        if (_Asking) { return; }
        _Asking = true;
        ___ServerApi__getMessages(secondCallback);
    }

    public void SendHeartToFriend(ServicesCallback secondCallback, string toFid)
    {
        ___ServerApi__sendMessage(secondCallback, toFid);
    }

    /// <summary>
    /// Passes the sender id, the message time and msgType to the receiveMessage action; msgType is
    /// posted under the isRequest key.
    /// </summary>
    public void ProcessMessage(ServicesCallback secondCallback, string fbId, string time, string msgType)
    {
        ___ServerApi__receiveMessage(secondCallback, fbId, time, msgType);
    }

    /// <summary>
    /// Msg is not updated by this action, so the list shows the server's new state only after a
    /// later AskForMessageRecords.
    /// </summary>
    public void ReceiveAllMessages(ServicesCallback secondCallback)
    {
        ___ServerApi__receiveAllMessages(secondCallback);
    }

    /// <summary>
    /// Takes no friend id: the sendRequests action posts only the current user's id.
    /// </summary>
    public void RequestHeartFromFriends(ServicesCallback secondCallback)
    {
        ___ServerApi__sendRequests(secondCallback);
    }

    #region Server API call
    /// <summary>
    /// When the account has no id, returns at once and clears _Asking without ever invoking
    /// secondCallback.
    /// </summary>
    private void ___ServerApi__getMessages(ServicesCallback secondCallback)
    {
        string fbId = HB_UserAccount.Instance.data.FacebookID;
        if (fbId == null) { _Asking = false; return; }
        
        string uri = C_BaseStr;
        var formData = new Dictionary<string, string>() {
			{"action","getMessages"},
			{"secret","YOUR_API_SECRET"},
			{"facebookID",fbId}
        };

        RequestArgs requestArgs = new RequestArgs(uri, formData);
        // Runs when ServerServicesManager completes the request. Each reply element is read by
        // position as sender id, sender name, message type and send time; for example
        // [["7","x","0","t"]] yields one record from 7 of type 0, built with a null last argument.
        ServicesCallback serverCallback = (sender, args, result) =>
        {
            if (result.Success)
            {
                string text = result.www.text;
                Debug.Log(text);
                // A reply that is not a JSON array, including a bare null, gives null here and
                // leaves the new list empty.
                List<object> response = MiniJSON.Json.Deserialize(text) as List<object>;

                List<sr_MessageRecord> messageRecords = new List<sr_MessageRecord>();
                if (response != null)
                {
                    foreach (var aRecord in response)
                    {
                        var aRecordList = aRecord as List<object>;
                        string from = aRecordList[0].ToString();
                        string fromName = aRecordList[1].ToString();
                        string msgType = aRecordList[2].ToString();
                        string sendTime = aRecordList[3].ToString();

                        sr_MessageRecord messageRecord = new sr_MessageRecord(from, fromName, msgType, sendTime, null);

                        messageRecords.Add(messageRecord);
                    }
                }
                
                // The old records' wait handles are cleaned before the new list replaces them; on
                // failure this block is skipped and Msg keeps its old records.
                if (Msg != null)
                {
                    foreach (var i in Msg)
                    {
                        i.CleanWaitHandle();
                    }
                }
                Msg = messageRecords;
            }
            // Cleared on both success and failure and before the caller's callback runs, so that
            // callback can start a new AskForMessageRecords.
            _Asking = false;

            if (secondCallback != null)
            {
                secondCallback(sender, args, result);
            }
        };

        Debug.Log("SendRequest " + Time.time);
        ServerServicesManager.Instance.SendRequest(serverCallback, requestArgs);
    }

    private void ___ServerApi__sendMessage(ServicesCallback secondCallback, string toFid)
    {
        string fbId = HB_UserAccount.Instance.data.FacebookID;

        string uri = C_BaseStr;
        var formData = new Dictionary<string, string>() {
			{"action","sendMessage"},
			{"secret","YOUR_API_SECRET"},
			{"fromFacebookID",fbId},
			{"toFacebookID",toFid},
        };

        RequestArgs requestArgs = new RequestArgs(uri, formData);
        // Changes no local state: the reply text or the error is only logged, then the raw result
        // goes to the caller.
        ServicesCallback serverCallback = (sender, args, result) =>
        {
            if (result.Success)
            {
                string text = result.www.text;
                Debug.Log(text);
            }
            else
            {
                string error = result.www.error;
                Debug.Log("error " + error);
            }

            Debug.Log("Response from " + result.www.url + " in " + result.Elaspe);

            if (secondCallback != null)
            {
                secondCallback(sender, args, result);
            }
        };

        Debug.Log("SendRequest " + Time.time);
        ServerServicesManager.Instance.SendRequest(serverCallback, requestArgs);
    }

    /// <summary>
    /// The current user is the receiver here and fromFbId the sender, the reverse of the roles in
    /// sendMessage.
    /// </summary>
    private void ___ServerApi__receiveMessage(ServicesCallback secondCallback, string fromFbId, string msgTime, string msgType)
    {
        string fbId = HB_UserAccount.Instance.data.FacebookID;

        string uri = C_BaseStr;
        string time = WWW.EscapeURL(msgTime);
        var formData = new Dictionary<string, string>() {
			{"action","receiveMessage"},
			{"secret","YOUR_API_SECRET"},
			{"fromFacebookID",fromFbId},
			{"toFacebookID",fbId},
			{"time",msgTime},
            {"isRequest", msgType},
        };

        RequestArgs requestArgs = new RequestArgs(uri, formData);
        Debug.Log(requestArgs.ToString());
        // Success does nothing locally, so Msg still holds the processed message until it is
        // removed or refreshed.
        ServicesCallback serverCallback = (sender, args, result) =>
        {
            if (result.Success)
            {
            }
            else
            {
                string error = result.www.error;
                Debug.Log("error " + error);
            }

            Debug.Log("Response from " + result.www.url + " in " + result.Elaspe);

            if (secondCallback != null)
            {
                secondCallback(sender, args, result);
            }
        };

        Debug.Log("SendRequest " + Time.time);
        ServerServicesManager.Instance.SendRequest(serverCallback, requestArgs);
    }

    private void ___ServerApi__receiveAllMessages(ServicesCallback secondCallback)
    {
        string fbId = HB_UserAccount.Instance.data.FacebookID;

        string uri = C_BaseStr;
        var formData = new Dictionary<string, string>() {
			{"action","receiveAllMessages"},
			{"secret","YOUR_API_SECRET"},
			{"facebookID",fbId}
        };

        RequestArgs requestArgs = new RequestArgs(uri, formData);
        Debug.Log(requestArgs.ToString());
        ServicesCallback serverCallback = (sender, args, result) =>
        {
            if (result.Success)
            {
            }
            else
            {
                string error = result.www.error;
                Debug.Log("error " + error);
            }

            Debug.Log("Response from " + result.www.url + " in " + result.Elaspe);

            if (secondCallback != null)
            {
                secondCallback(sender, args, result);
            }
        };

        Debug.Log("SendRequest " + Time.time);
        ServerServicesManager.Instance.SendRequest(serverCallback, requestArgs);
    }

    private void ___ServerApi__sendRequests(ServicesCallback secondCallback)
    {
        string fbId = HB_UserAccount.Instance.data.FacebookID;

        string uri = C_BaseStr;
        var formData = new Dictionary<string, string>() {
			{"action","sendRequests"},
			{"secret","YOUR_API_SECRET"},
			{"facebookID",fbId}
        };

        RequestArgs requestArgs = new RequestArgs(uri, formData);
        ServicesCallback serverCallback = (sender, args, result) =>
        {
            if (result.Success)
            {
                string text = result.www.text;
                Debug.Log(text);
            }
            else
            {
                string error = result.www.error;
                Debug.Log("error " + error);
            }

            Debug.Log("Response from " + result.www.url + " in " + result.Elaspe);

            if (secondCallback != null)
            {
                secondCallback(sender, args, result);
            }
        };

        Debug.Log("SendRequest " + Time.time);
        ServerServicesManager.Instance.SendRequest(serverCallback, requestArgs);
    }

    #endregion

    #region Unity lifecycle
    private void _Awake()
    {
    }

    private void _Start()
    {
       
    }

    /// <summary>
    /// Runs the singleton check before _Awake, so _Awake runs even on a duplicate that is about to
    /// be destroyed.
    /// </summary>
    private void Awake()
    {
        InitializeSingleton();
        _Awake();
    }

    /// <summary>
    /// On the first Start only, applies keep-on-load and then runs _Start.
    /// </summary>
    private void Start()
    {
        if (!_Started)
        {
            if (_KeepOnLoad) { DontDestroyOnLoad(gameObject); }
            _Start();
            _Started = true;
        }
    }
    #endregion
}
/// <summary>
/// Stores values in PlayerPrefs as base64 text, because PlayerPrefs holds only strings, ints and
/// floats.
/// </summary>
public class PlayerPrefsSerializer
{
    /// <summary>
    /// One shared formatter serves every static Save and Load call.
    /// </summary>
    public static System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf
        = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

    /// <summary>
    /// Serialize throws if the object graph is not serializable; otherwise the bytes are
    /// base64-encoded, and PlayerPrefs.Save writes them out at once.
    /// </summary>
    public static void Save(string prefKey, object serializableObject)
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        bf.Serialize(memoryStream, serializableObject);
        string base64String = System.Convert.ToBase64String(memoryStream.ToArray());
        PlayerPrefs.SetString(prefKey, base64String);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns default(T) for a missing key. Otherwise the stored text must be valid base64, and T
    /// must match the stored object's type, or the decode or the cast throws.
    /// </summary>
    public static T Load<T>(string prefKey)
    {
        if (!PlayerPrefs.HasKey(prefKey)) return default(T);
        string base64String = PlayerPrefs.GetString(prefKey);
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Convert.FromBase64String(base64String));
        return (T)bf.Deserialize(memoryStream);
    }

    /// <summary>
    /// Writes PNG bytes under key, with width and height under key_w and key_h (for key "avatar":
    /// avatar, avatar_w, avatar_h). Unlike Save, this does not call PlayerPrefs.Save, and
    /// EncodeToPNG needs a readable texture.
    /// </summary>
    public void SaveTexture(Texture2D texture, string key)
    {
        byte[] bytes = texture.EncodeToPNG();
        string base64String = System.Convert.ToBase64String(bytes);
        PlayerPrefs.SetString(key, base64String);
        PlayerPrefs.SetInt(key+"_w", texture.width);
        PlayerPrefs.SetInt(key + "_h", texture.height);
    }

    /// <summary>
    /// LoadImage resizes the texture to the PNG's own dimensions, so the stored width and height
    /// only size the texture before the image is loaded.
    /// </summary>
    public Texture2D RetriveTexture(string key)
    {
        string base64String = PlayerPrefs.GetString(key);
        int w = PlayerPrefs.GetInt(key + "_w");
        int h = PlayerPrefs.GetInt(key + "_h");
        byte[] bytes = System.Convert.FromBase64String(base64String);
        Texture2D returnTexture = new Texture2D(w, h);
        returnTexture.LoadImage(bytes);
        return returnTexture;
    }
}
/// <summary>
/// Uses the same singleton and request pattern as MessageServices and holds the friend ranking for
/// the selected stage plus the result of a rank-up check after a battle.
/// </summary>
public class RankingServices : MonoBehaviour
{
    private static string C_BaseStr { get { return ServerServicesManager.ServerBase("http://api.gameserver.example/dev/hb.php?"); } }

    /// <summary>
    /// Sized to the number of entries in the last successful reply, with no cap here; entry i
    /// carries rank i+1.
    /// </summary>
    public sr_RankingRecord[] Best10 = new sr_RankingRecord[0];
    /// <summary>
    /// Set only by a rank-up reply: MyRecord takes the other player's rank minus one, and
    /// OtherRecord takes that rank.
    /// </summary>
    public sr_RankingRecord MyRecord;
    public sr_RankingRecord OtherRecord;
    public bool RankUpToDisplay = false;
    /// <summary>
    /// Reset to false at the start of each checkRankUp and set to true only when the reply carries
    /// a record pair.
    /// </summary>
    private bool _RankUp = false;
    private bool _Asking;

    #region singleton
    [SerializeField]
    private bool _KeepOnLoad;
    [SerializeField]
    private bool _ReplacePrevious;
    [SerializeField]
    private bool _Started;

    // Singleton instance of this class.
    private static RankingServices _Instance;

    public static RankingServices Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(RankingServices)) as RankingServices;
            }

            if (_Instance == null)
            {
                _Instance = new GameObject(typeof(RankingServices).Name).AddComponent<RankingServices>();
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
            if (_ReplacePrevious)
            {
                Destroy(_Instance.gameObject);
                _Instance = this;
            }
            else
            {
                Destroy(gameObject);
                return;
            }
        }
    }
    #endregion
    

    public bool RankUp
    {
        get { return _RankUp; }
    }

    public bool Asking
    {
        get { return _Asking; }
    }

    /// <summary>
    /// Drops the entries without calling CleanWaitHandle, which the ranking refresh does.
    /// </summary>
    public void ClearRecord()
    {
        Best10 = new sr_RankingRecord[0];
    }

    /// <summary>
    /// Same in-flight guard as the message fetch; the Asking property lets callers see a pending
    /// request, since a dropped call never runs its callback.
    /// </summary>
    public void AskForRankingRecords(ServicesCallback secondCallback)
    {
        if (_Asking) { return; }
        Debug.Log("AskForRankingRecords");
        _Asking = true;
        ___ServerApi__getFriendRanking(secondCallback);
    }

    /// <summary>
    /// Has no in-flight guard; each call resets RankUp to false before it sends.
    /// </summary>
    public void AskForRankUpInfo(ServicesCallback secondCallback)
    {
        ___ServerApi__checkRankUp(secondCallback);
    }

    #region Server API call
    /// <summary>
    /// Skips the request and clears _Asking when the account has no id; the stage is posted as
    /// StageSelected.ToString().
    /// </summary>
    private void ___ServerApi__getFriendRanking(ServicesCallback secondCallback)
    {
        string fbId = HB_UserAccount.Instance.data.FacebookID;
        if (fbId == null) { _Asking = false; return; }
        string stageId = HB_CurrentSession.Instance.StageSelected.ToString();

        string uri = C_BaseStr;
        var formData = new Dictionary<string, string>() {
			{"action","getFriendRanking"},
			{"secret","YOUR_API_SECRET"},
			{"facebookID",fbId},
            {"stageID",stageId}
        };

        RequestArgs requestArgs = new RequestArgs(uri, formData);
        Debug.Log(requestArgs.ToString());
        ServicesCallback serverCallback = (sender, args, result) =>
        {
            Debug.Log("___ServerApi__getFriendRanking callback");

            if (result.Success)
            {
                string text = result.www.text;
                Debug.Log(text);
                List<object> response = MiniJSON.Json.Deserialize(text) as List<object>;

                if (Best10 != null)
                {
                    foreach (var ranking in Best10)
                    {
                        ranking.CleanWaitHandle();
                    }
                }
                // A null or non-array reply gives an empty Best10 rather than keeping the old one,
                // whose entries are already cleaned by then.
                int numberOfFriends = response == null ? 0 : response.Count;
                Best10 = new sr_RankingRecord[numberOfFriends];
                if (numberOfFriends>0)
                {
                    for (int i = 0; i < numberOfFriends; i++)
                    {
                        // Each element is expected to be a JSON object, and the reply's order sets
                        // the ranking: the third element gets rank 3.
                        Dictionary<string, object> rawRanking = response[i] as Dictionary<string, object>;

                        Best10[i] = new sr_RankingRecord(i+1, rawRanking, null);
                        Best10[i].ready = true;
                    }
                }
            }
            else
            {
                string error = result.www.error;
                Debug.Log("error " + error);
            }
            // On failure Best10 is left as it was, but the flag is still cleared before the caller
            // is notified.
            _Asking = false;

            Debug.Log("Response from " + result.www.url + " in " + result.Elaspe);

            if (secondCallback != null)
            {
                secondCallback(sender,args,result);
            }
        };

        Debug.Log("SendRequest " + Time.time);
        ServerServicesManager.Instance.SendRequest(serverCallback, requestArgs);
    }
    
    /// <summary>
    /// Sends the stage and score of the last battle from HB_BattleResult along with the player's
    /// id.
    /// </summary>
    private void ___ServerApi__checkRankUp(ServicesCallback secondCallback)
    {
        _RankUp = false;
        string fbId = HB_UserAccount.Instance.data.FacebookID;
        string stageId = HB_BattleResult.Instance.CurrentStage.ToString();
        int newScore = HB_BattleResult.Instance.CurrentScore;

        string uri = C_BaseStr;
        var formData = new Dictionary<string, string>() {
			{"action","checkRankup"},
			{"secret","YOUR_API_SECRET"},
			{"facebookID",fbId},
            {"stageID",stageId},
            {"score",newScore.ToString()}
        };

        RequestArgs requestArgs = new RequestArgs(uri, formData);
        Debug.Log(requestArgs);
        ServicesCallback serverCallback = (sender, args, result) =>
        {
            if (result.Success)
            {
                string text = result.www.text;
                Debug.Log(text);
                List<object> response = MiniJSON.Json.Deserialize(text) as List<object>;

                // A null reply, whether bare or as a JSON string, means no rank-up; anything else
                // is read as a two-element array holding the player, then the other player.
                if (text == null || text == "null" || text == "\"null\"")
                {
                    _RankUp = false;
                    Debug.Log("_RankUp == false");
                }
                else
                {
                    _RankUp = true;
                    // The first element is a partial record of the player; the second is the other
                    // player's record with id, exp, ub and rank.
                    Dictionary<string, object> meNewInfo = response[0] as Dictionary<string, object>;
                    Dictionary<string, object> otherInfo = response[1] as Dictionary<string, object>;
                    
                    string otherFbId = otherInfo["id"].ToString();
                    string otherSavedScore = otherInfo["exp"].ToString();
                    int otherUsingBouncer = int.Parse(otherInfo["ub"].ToString());
                    int rank = int.Parse(otherInfo["rank"].ToString());
                    int previousUsingBouncer = (int)HB_UserAccount.Instance.data.UsingBouncer;
                    // Completes the player's entry locally with the new score as exp and the
                    // current UsingBouncer as ub; Dictionary.Add throws if the server already sent
                    // either key.
                    meNewInfo.Add("exp",newScore.ToString());
                    meNewInfo.Add("ub",previousUsingBouncer.ToString());
                    // Example: a reported rank of 4 gives MyRecord rank 3 and OtherRecord rank 4.
                    MyRecord = new sr_RankingRecord(rank-1, meNewInfo, null);
                    OtherRecord = new sr_RankingRecord(rank, otherInfo, null);
                }
            }

            // On failure nothing is logged, and RankUp stays false from the reset.
            if (secondCallback != null)
            {
                secondCallback(sender, args, result);
            }
        };

        Debug.Log("SendRequest " + Time.time);
        ServerServicesManager.Instance.SendRequest(serverCallback, requestArgs);
    }
    #endregion

    #region Unity lifecycle

    /// <summary>
    /// Forces keep-on-load for this service whatever the inspector says; Start applies it
    /// afterwards.
    /// </summary>
    private void _Awake()
    {
        _KeepOnLoad = true;
    }
    private void _Start()
    {

    }
    private void Awake()
    {
        InitializeSingleton();
        _Awake();
    }

    private void Start()
    {
        if (!_Started)
        {
            if (_KeepOnLoad) { DontDestroyOnLoad(gameObject); }
            _Start();
            _Started = true;
        }
    }
    #endregion

}
//Data structure always declared as serializable
[System.Serializable]
public sealed class StaticData
{
    /// <summary>
    /// Arrays are sized by enum value counts and indexed by enum values cast to int, which fit only
    /// while those values stay below the count.
    /// </summary>
    [SerializeField]
    private int[] powerupPrice = new int[System.Enum.GetValues(typeof(ShopPowerUpType)).Length];

    [SerializeField]
    private int[] bouncerUnlockEggs = new int[System.Enum.GetValues(typeof(Bouncer)).Length];
    [SerializeField]
    private int[] bouncerUnlockStage = new int[System.Enum.GetValues(typeof(Bouncer)).Length];

    /// <summary>
    /// Holds five levels per bouncer, flattened as bouncerId*5 + level - 1, with 4 slots dropped
    /// from the end. With 13 Bouncer values, for example, that gives 61 slots, so the last bouncer
    /// has only its level-1 slot at index 60.
    /// </summary>
    [SerializeField]
    private int[] bouncerLevelUnlockCoins = new int[5*System.Enum.GetValues(typeof(Bouncer)).Length - 4];

    /// <summary>
    /// Fills the defaults; the read…FromServer methods can overwrite them afterwards.
    /// </summary>
    public StaticData()
    {
        initPowerupPrice();
        initBouncerUnlockEggs();
        initBouncerUnlockStage();
        initBouncerLevelUnlockCoins();
    }

    /// <summary>
    /// Returns the backing array itself, so changes made by a caller alter the stored table.
    /// </summary>
    public int[] PowerupPrice
    {
        get { return powerupPrice; }
    }

    public int[] BouncerUnlockEggs
    {
        get { return bouncerUnlockEggs; }
    }

    public int[] BouncerUnlockStage
    {
        get { return bouncerUnlockStage; }
    }

    public int[] BouncerLevelUnlockCoins
    {
        get { return bouncerLevelUnlockCoins; }
    }

    // get data from server
    public void readBouncerTableFromServer(Dictionary<string, object> jC)
    {
        // Expects a list of objects with bouncerID, unlockEggs and an unlockStageID that may be
        // null; a bouncer missing from the list keeps its default, and an element that is not an
        // object fails the foreach cast.
        List<object> bouncerTable = jC["bouncerTable"] as List<object>;

        foreach (Dictionary<string, object> aBouncer in bouncerTable)
        {
            int bouncerId = int.Parse(aBouncer["bouncerID"].ToString());
            int unlockEgg = int.Parse(aBouncer["unlockEggs"].ToString());
            bouncerUnlockEggs[bouncerId] = unlockEgg;
            if (aBouncer["unlockStageID"] != null)
            {
                // Enum.Parse accepts either a Stage name or a numeric string; a null stage stores
                // -1, the same value Haha has by default.
                Stage stageId = (Stage) System.Enum.Parse(typeof(Stage), aBouncer["unlockStageID"].ToString());
                bouncerUnlockStage[bouncerId] = (int)stageId;
            }
            else
            {
                bouncerUnlockStage[bouncerId] = -1;
            }
        }
    }
    public void readPowerupPriceTableFromServer(Dictionary<string,object> jC)
    {
        List<object> PowerUpPrice = jC["powerUpPriceMap"] as List<object>;

        // Prices are positional: element i goes to powerupPrice[i], the ShopPowerUpType whose
        // value is i, so a list longer than the array throws.
        for (int i = 0; i < PowerUpPrice.Count; i++) 
        {
            int price = int.Parse(PowerUpPrice[i].ToString());
            powerupPrice[i] = price;
        }
    }
    public void readBouncerLevelUnlockCoinsTableFromServer(Dictionary<string, object> jC)
    {
        List<object> PowerUpPrice = jC["bouncerLevelUpMap"] as List<object>;

        foreach (Dictionary<string, object> aBouncerLevel in PowerUpPrice)
        {
            int bouncerId = int.Parse(aBouncerLevel["bouncerID"].ToString());
            int level = int.Parse(aBouncerLevel["level"].ToString());
            int unlockCoins = int.Parse(aBouncerLevel["unlockCoins"].ToString());
            // Example: bouncerID 2 at level 3 maps to 2*5+3-1 = 12, whose default is 2000.
            int index = bouncerId * 5 + level - 1;
            bouncerLevelUnlockCoins[index] = unlockCoins;
        }
    }





    private void initPowerupPrice()
    {
        powerupPrice[(int)ShopPowerUpType.Shield] = 1000;
        powerupPrice[(int)ShopPowerUpType.SuperPowerUp] = 3000;
        powerupPrice[(int)ShopPowerUpType.ShapeSwift] = 3000;
        powerupPrice[(int)ShopPowerUpType.Nuts] = 1000;
        powerupPrice[(int)ShopPowerUpType.CoinsDouble] = 1500;
        powerupPrice[(int)ShopPowerUpType.StarDouble] = 1500;
        powerupPrice[(int)ShopPowerUpType.CrazyStart] = 3000;
        powerupPrice[(int)ShopPowerUpType.CrazyProlong] = 3000;
        powerupPrice[(int)ShopPowerUpType.Gift] = 2000;
    }

    private void initBouncerUnlockEggs()
    {
        bouncerUnlockEggs[(int)Bouncer.Haha] = 0;

        bouncerUnlockEggs[(int)Bouncer.Sneaky] = 10;
        bouncerUnlockEggs[(int)Bouncer.Daisy] = 20;
        bouncerUnlockEggs[(int)Bouncer.Lear] = 30;

        bouncerUnlockEggs[(int)Bouncer.BabyDoll] = 40;
        bouncerUnlockEggs[(int)Bouncer.Rocket] = 50;
        bouncerUnlockEggs[(int)Bouncer.Cobra] = 60;

        bouncerUnlockEggs[(int)Bouncer.Roller] = 70;
        bouncerUnlockEggs[(int)Bouncer.Cloudy] = 80;
        bouncerUnlockEggs[(int)Bouncer.Kong] = 90;

        bouncerUnlockEggs[(int)Bouncer.Jago] = 100;
        bouncerUnlockEggs[(int)Bouncer.Juju] = 110;
        bouncerUnlockEggs[(int)Bouncer.Mama] = 120;

    }

    private void initBouncerUnlockStage()
    {
        bouncerUnlockStage[(int)Bouncer.Haha] = -1;

        // Stage requirements step by 3 in bouncer order, from 3 for Sneaky up to 36 for Mama.
        bouncerUnlockStage[(int)Bouncer.Sneaky] = 3;
        bouncerUnlockStage[(int)Bouncer.Daisy] = 6;
        bouncerUnlockStage[(int)Bouncer.Lear] = 9;

        bouncerUnlockStage[(int)Bouncer.BabyDoll] = 12;
        bouncerUnlockStage[(int)Bouncer.Rocket] = 15;
        bouncerUnlockStage[(int)Bouncer.Cobra] = 18;

        bouncerUnlockStage[(int)Bouncer.Roller] = 21;
        bouncerUnlockStage[(int)Bouncer.Cloudy] = 24;
        bouncerUnlockStage[(int)Bouncer.Kong] = 27;

        bouncerUnlockStage[(int)Bouncer.Jago] = 30;
        bouncerUnlockStage[(int)Bouncer.Juju] = 33;
        bouncerUnlockStage[(int)Bouncer.Mama] = 36;
    }

    private void initBouncerLevelUnlockCoins()
    {
        // Each run of five is one bouncer's levels 1 to 5 in Bouncer value order, with level 1
        // costing 0; index 6 is bouncer 1, level 2, at 1000.
        bouncerLevelUnlockCoins[0] = 0;
        bouncerLevelUnlockCoins[1] = 8000;
        bouncerLevelUnlockCoins[2] = 10000;
        bouncerLevelUnlockCoins[3] = 12000;
        bouncerLevelUnlockCoins[4] = 14000;

        bouncerLevelUnlockCoins[5] = 0;
        bouncerLevelUnlockCoins[6] = 1000;
        bouncerLevelUnlockCoins[7] = 1500;
        bouncerLevelUnlockCoins[8] = 2000;
        bouncerLevelUnlockCoins[9] = 2500;

        bouncerLevelUnlockCoins[10] = 0;
        bouncerLevelUnlockCoins[11] = 1500;
        bouncerLevelUnlockCoins[12] = 2000;
        bouncerLevelUnlockCoins[13] = 2500;
        bouncerLevelUnlockCoins[14] = 3000;

        bouncerLevelUnlockCoins[15] = 0;
        bouncerLevelUnlockCoins[16] = 2000;
        bouncerLevelUnlockCoins[17] = 2500;
        bouncerLevelUnlockCoins[18] = 3000;
        bouncerLevelUnlockCoins[19] = 3500;

        bouncerLevelUnlockCoins[20] = 0;
        bouncerLevelUnlockCoins[21] = 2000;
        bouncerLevelUnlockCoins[22] = 2500;
        bouncerLevelUnlockCoins[23] = 3000;
        bouncerLevelUnlockCoins[24] = 3500;

        bouncerLevelUnlockCoins[25] = 0;
        bouncerLevelUnlockCoins[26] = 2500;
        bouncerLevelUnlockCoins[27] = 3000;
        bouncerLevelUnlockCoins[28] = 3500;
        bouncerLevelUnlockCoins[29] = 4000;

        bouncerLevelUnlockCoins[30] = 0;
        bouncerLevelUnlockCoins[31] = 3000;
        bouncerLevelUnlockCoins[32] = 3500;
        bouncerLevelUnlockCoins[33] = 4000;
        bouncerLevelUnlockCoins[34] = 4500;

        bouncerLevelUnlockCoins[35] = 0;
        bouncerLevelUnlockCoins[36] = 3500;
        bouncerLevelUnlockCoins[37] = 4000;
        bouncerLevelUnlockCoins[38] = 4500;
        bouncerLevelUnlockCoins[39] = 5000;

        bouncerLevelUnlockCoins[40] = 0;
        bouncerLevelUnlockCoins[41] = 4000;
        bouncerLevelUnlockCoins[42] = 4500;
        bouncerLevelUnlockCoins[43] = 5000;
        bouncerLevelUnlockCoins[44] = 5500;

        bouncerLevelUnlockCoins[45] = 0;
        bouncerLevelUnlockCoins[46] = 4500;
        bouncerLevelUnlockCoins[47] = 5000;
        bouncerLevelUnlockCoins[48] = 5500;
        bouncerLevelUnlockCoins[49] = 6000;

        bouncerLevelUnlockCoins[50] = 0;
        bouncerLevelUnlockCoins[51] = 5000;
        bouncerLevelUnlockCoins[52] = 5500;
        bouncerLevelUnlockCoins[53] = 6000;
        bouncerLevelUnlockCoins[54] = 6500;

        bouncerLevelUnlockCoins[55] = 0;
        bouncerLevelUnlockCoins[56] = 5500;
        bouncerLevelUnlockCoins[57] = 6000;
        bouncerLevelUnlockCoins[58] = 6500;
        bouncerLevelUnlockCoins[59] = 7000;

        bouncerLevelUnlockCoins[60] = 0;


    }

    /// <summary>
    /// Main 0 is labelled Tutorial whatever sub is; otherwise sub is zero-based, so main 2 with sub
    /// 0 gives "2-1".
    /// </summary>
    public static string stageToShare(int main, int sub)
    {
        if (main == 0) { return "Tutorial"; }
        return main + "-" + (sub+1);
    }
}
/// <summary>
/// An immutable offer: receive GetAmount of GetToken for CostAmount of CostToken. Every offer lives
/// in the static catalogue, and the private constructor keeps others from being created elsewhere.
/// </summary>
public sealed class Transaction {
	// all transactions defined in game
	private static readonly System.Collections.ObjectModel.ReadOnlyCollection<Transaction> availableTransactions =
		new System.Collections.ObjectModel.ReadOnlyCollection<Transaction>(
			new Transaction[]{
			new Transaction(TransactionToken.Egg, TransactionToken.Money, 10, 1.99f),
			new Transaction(TransactionToken.Egg, TransactionToken.Money, 30, 4.99f),
			new Transaction(TransactionToken.Egg, TransactionToken.Money, 60, 9.99f),
			new Transaction(TransactionToken.Egg, TransactionToken.Money, 210, 29.99f),
			new Transaction(TransactionToken.Egg, TransactionToken.Money, 320, 49.99f),

			new Transaction(TransactionToken.Coin, TransactionToken.Egg, 2000, 10),
			new Transaction(TransactionToken.Coin, TransactionToken.Egg, 4400, 20),
			new Transaction(TransactionToken.Coin, TransactionToken.Egg, 12000, 50),
			new Transaction(TransactionToken.Coin, TransactionToken.Egg, 26000, 100),
			new Transaction(TransactionToken.Coin, TransactionToken.Egg, 42000, 150),

			new Transaction(TransactionToken.Heart, TransactionToken.Egg, 5, 5),
			new Transaction(TransactionToken.Heart, TransactionToken.Egg, 11, 10),
			new Transaction(TransactionToken.Heart, TransactionToken.Egg, 23, 20),
			new Transaction(TransactionToken.Heart, TransactionToken.Egg, 60, 50),
			new Transaction(TransactionToken.Heart, TransactionToken.Egg, 125, 100)
			});

	/// <summary>
	/// Returns the read-only catalogue as IList; adding, removing or setting through it throws
	/// NotSupportedException.
	/// </summary>
	public static System.Collections.IList AvailableTransactions() {
		return availableTransactions;
	}
	
	/// <summary>
	/// Maps a received token and a slot from 0 to 4 into the catalogue: Egg offers start at 0, Coin
	/// at 5 and Heart at 10, so Coin slot 2 is index 7, 12000 coins for 50 eggs. A null token,
	/// Money or a slot out of range returns null, and any other token value uses the Egg group.
	/// </summary>
	public static Transaction transactionOfTokenType(System.Nullable<TransactionToken> getToken, int transactionNumber) {
		if (transactionNumber>4 || transactionNumber<0) {return null;}
		if (!getToken.HasValue) { return null; }
		int startIndex = 0;
		if (getToken.HasValue) {
			switch (getToken.Value) {
			case (TransactionToken.Money):
				return null;
			case (TransactionToken.Egg):
				startIndex = 0;
				break;
			case (TransactionToken.Coin):
				startIndex = 5;
				break;
			case (TransactionToken.Heart):
				startIndex = 10;
				break;
			}
		}
		return availableTransactions[startIndex + transactionNumber];
	}

	//declare private, add properties
	//cannot modify value after construction
	public TransactionToken GetToken { get; private set; }
	public TransactionToken CostToken { get; private set; }
	public int GetAmount { get; private set; }
	/// <summary>
	/// A float, so one field holds both money prices such as 1.99 and whole egg counts.
	/// </summary>
	public float CostAmount { get; private set; }
	
	//constructor is private, only initialize inside this class
	private Transaction(TransactionToken getToken, TransactionToken costToken, int getAmount, float costAmount) {
		GetToken = getToken;
		CostToken = costToken;
		GetAmount = getAmount;
		CostAmount = costAmount;
	}
}
