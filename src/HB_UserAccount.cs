/*
 * Owns the player's saved UserData and StaticData and exchanges them with the game server. Awake
 * loads both through UserData.Load before the singleton check, and Instance finds or creates the
 * single account component. Saving goes through UserData, either with or without updating its last
 * action time. Each server method builds a RequestArgs from C_BaseStr with form fields or a query
 * string, sends it through ServerServicesManager, and in the callback parses the JSON reply with
 * MiniJSON to update the user or static data. The context-menu methods are inspector tools for
 * clearing, printing and testing.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using MiniJSON;

public class HB_UserAccount : MonoBehaviour
{
    /// <summary>
    /// Recomputed on every read by passing this fixed address through
    /// ServerServicesManager.ServerBase.
    /// </summary>
    private static string C_BaseStr { get { return ServerServicesManager.ServerBase("https://api.gamestudio.example/dev/hb.php?"); } }
    public bool FacebookInitialized = false;
    [SerializeField]
    private UserData _data;
    /// <summary>
    /// Created fresh in Load and handed to UserData.Load.
    /// </summary>
    public StaticData staticData;
    /// <summary>
    /// Chosen in the inspector and read only by the test context menu that requests one attribute.
    /// </summary>
    public AttributeName attributeName;

	[SerializeField]
	private bool _KeepOnLoad = false;
    [SerializeField]
    private bool _ReplacePrevious = false;

    /// <summary>
    /// The names go to the server as text via ToString, so renaming a member changes the
    /// attributeName that gets sent.
    /// </summary>
    public enum AttributeName {
        latestStage   ,
        facebookID    ,
        usingBouncer  ,
        teamMember    ,
        lastActionTime,
        nextHeartTime ,
        experience    ,
        heart         ,
        egg           ,
        coin          ,
        ownPowerup    ,
        unlockedBouncer
    }

    public bool HasFacebookBinding {
        get {
            // Counts as bound only when the ID is neither null nor empty.
            return data.FacebookID != null && data.FacebookID != string.Empty;
        }
    }
    public UserData data
    {
        get { return _data; }
    }
    
    [ContextMenu("Save")]
    private void Save()
    {
        data.Save();
    }
    public void SaveWithoutUpdateActionTime() {
        data.SaveWithoutUpdateActionTime();
    }

    /// <summary>
    /// Both references are replaced with new objects, so anything still holding the earlier
    /// UserData or StaticData keeps those old objects.
    /// </summary>
    private void Load() {
		staticData = new StaticData();
        _data = UserData.Load(staticData);
    }
    
    void OnDestroy() {
    }
    private void OnLevelWasLoaded(int level)
    {
        
    }
    private void OnApplicationQuit() {
    }
    
    #region Debug Tool
    [ContextMenu("ClearUserData")]
    private void ClearUserData() {
        // Deletes only the saved "UserData" key; the data in memory stays until Load runs again.
        PlayerPrefs.DeleteKey("UserData");
    }
    [ContextMenu("PrintNextHeartTime_Local")]
    private void PrintNextHeartMinute() {
        // NextHeartTime is nullable, and .Value throws when it has none; the log shows the minutes
        // until that UTC time, negative once it has passed.
        TimeSpan span = data.NextHeartTime.Value.Subtract(DateTime.UtcNow);
		Debug.Log(span.TotalMinutes);
	}

    [ContextMenu("GiveMeTeamMember")]
    private void GiveMeTeamMember()
    {
        data.useTeamMember(Bouncer.Kong);
        Save();
    }
    [ContextMenu("PrintJson")]
    private void PrintJson() {
        Debug.Log(Json.Serialize(data.ToDictionary()));
    }
    [ContextMenu("TryToLogOutFacebook")]
    public void TryToLogOutFacebook() {
        // Only a logged-in account is wiped and reloaded; otherwise nothing changes.
        if (data.isLoggined) {
            ClearUserData();
            Load();
        }
    }
    #endregion
    #region Unity Functions
	[SerializeField]
	private bool _Started = false;
	private void _Awake()
	{
        Load();
        _KeepOnLoad = true;
	}
	private void _Start()
	{
       
	}
     
	#endregion

    #region Server Api
    /// <summary>
    /// secondCallback may be null; when given, it runs after the reply has been applied to local
    /// data, on success and on failure alike.
    /// </summary>
    public void TryToSyncServer(ServicesCallback secondCallback) {
        ___ServerApi__sync(secondCallback);
    }
    [ContextMenu("TestSync")]
    private void _____TestSync() {
        ___ServerApi__sync(null);
    }
    private void ___ServerApi__sync(ServicesCallback secondCallback)
    {
        string baseStr = C_BaseStr;

        // Sent as form fields; the whole user record is added below as a "json" field.
        Dictionary<string, string> dict = new Dictionary<string, string>
        {
            {"action","sync"},
            {"secret","YOUR_API_SECRET"},
        };

        string json = Json.Serialize(data.ToDictionary());
        Debug.Log(json);

        dict.Add("json", json);

        RequestArgs requestArgs = new RequestArgs(baseStr, dict);

        ServicesCallback serviceCallback = (GameObject sender, RequestArgs args, RequestResult result) =>
        {
            if (result.Success)
            {
                string respond = result.www.text;
                Debug.Log(respond);

                // A reply that is not a JSON object becomes null here, and then only the logs and
                // secondCallback follow.
                Dictionary<string, object> jsonObj = Json.Deserialize(respond) as Dictionary<string, object>;

		        if (jsonObj != null) {
                    // Missing keys leave these empty, and an empty or unknown code matches no
                    // case, so the local data stays as it was.
                    string code     = string.Empty;
                    string detail   = string.Empty;

                    if (jsonObj.ContainsKey("code")) {
                        code = jsonObj["code"].ToString();
                    }

                    if (jsonObj.ContainsKey("detail")) {
                        detail = jsonObj["detail"].ToString();
                    }

                    switch (code)
                    {
                        case "new":
                            Debug.Log("new");
                            // The server's new player ID comes in "data"; a missing key or a value
                            // int.Parse cannot read throws here. The ID is saved without updating
                            // the last action time.
                            int id = int.Parse(jsonObj["data"].ToString());
                            data.PlayerID = id;
                            data.SaveWithoutUpdateActionTime();
                            break;
                        case "server updated":
                            Debug.Log("Server Updated");
                            break;
                        case "no sync":
                            Debug.Log("no need to sync");
                            break;
                        case "client update":
                            Debug.Log("Client to update");
                            // The server's copy wins, and its "data" object is parsed over the
                            // local record; a null or non-object value is logged and then passed
                            // to Parse as null.
                            object obj = jsonObj["data"];

                            if (obj == null) {
                                Debug.LogError("data cannot be null!");
                            }

                            Dictionary<string, object> innerDict = obj as Dictionary<string, object>;
                            _data.Parse(innerDict);
                            break;
                    }
                }
            }
            else
            {
                // On failure only the transport error is logged, and the local data is left
                // untouched.
                string error = result.www.error;
                Debug.Log("error " + error);
            }
            // Runs last, so the caller already sees any new ID or server data applied.
            if (secondCallback != null)
                secondCallback(sender, args, result);
            return;
        };

        ServerServicesManager.Instance.SendRequest(serviceCallback, requestArgs);
    }


    [ContextMenu("Test___ServerApi__GetAttrFromServer")]
    private void Test___ServerApi__GetAttrFromServer() { ___ServerApi__GetAttrFromServer(attributeName); }
    /// <summary>
    /// Asks for one named attribute of the current PlayerID; the reply is only logged, not stored.
    /// </summary>
    private void ___ServerApi__GetAttrFromServer(AttributeName attrName)
    {
        string baseStr = C_BaseStr;

        Dictionary<string, string> dict = new Dictionary<string, string>
        {
            {"action","getAttribute"},
            {"secret","YOUR_API_SECRET"},
            {"playerID",_data.PlayerID.ToString()},
            {"attributeName",attrName.ToString()}
        };

        RequestArgs requestArgs = new RequestArgs(baseStr, dict);

        ServerServicesManager.Instance.SendRequest((GameObject sender, RequestArgs args, RequestResult result) =>
        {
            if (result.Success)
            {
                string respond = result.www.text;
                Debug.Log(respond);
            }
            return;

        }, requestArgs);
    }
    void ___ServerApi__powerUpPriceTable()
    {
        // The action names its own script, so it follows the base URL's folder, not its query.
        string action = "staticDataApi.php?action=powerUpPriceMap&secret=YOUR_API_SECRET";
        // For a base shaped like a/b/c.php? this keeps a/b/; with no '/' at all, LastIndexOf gives
        // -1 and the prefix is empty.
        string baseStr = C_BaseStr.Substring(0, C_BaseStr.LastIndexOf('/') + 1);

        // The whole request travels in the URL query, with no form fields.
        RequestArgs requestArgs = new RequestArgs(baseStr + action);

        ServicesCallback serviceCallback = (GameObject sender, RequestArgs args, RequestResult result) =>
        {
            if (result.Success)
            {
                string respond = result.www.text;
                Debug.Log(respond);

                Dictionary<string, object> jsonObj = Json.Deserialize(respond) as Dictionary<string, object>;

                Debug.Log(data);
                Debug.Log(data.StaticData);
                // Fills this component's staticData field, while the two table requests below
                // write through data.StaticData.
                staticData.readPowerupPriceTableFromServer(jsonObj);

            }
            else
            {
                string error = result.www.error;
                Debug.Log("error " + error);
            }
            return;
        };
        ServerServicesManager.Instance.SendRequest(serviceCallback, requestArgs);

    }
    void ___ServerApi__bouncerTable()
    {

        // Built the same way as the price table request; the reply is parsed into
        // data.StaticData's bouncer table.
        string action = "staticDataApi.php?action=bouncerTable&secret=YOUR_API_SECRET&bouncerID=-1";
        string baseStr = C_BaseStr.Substring(0, C_BaseStr.LastIndexOf('/') + 1);

        RequestArgs requestArgs = new RequestArgs(baseStr + action);

        ServicesCallback serviceCallback = (GameObject sender, RequestArgs args, RequestResult result) =>
        {
            if (result.Success)
            {
                string respond = result.www.text;
                Debug.Log(respond);

                Dictionary<string, object> jsonObj = Json.Deserialize(respond) as Dictionary<string, object>;

                data.StaticData.readBouncerTableFromServer(jsonObj);
            }
            else
            {
                string error = result.www.error;
                Debug.Log("error " + error);
            }
            return;
        };
        ServerServicesManager.Instance.SendRequest(serviceCallback, requestArgs);

    }
    void ___ServerApi__bouncerLevelUpMap()
    {

        // Same pattern again, with the reply going to readBouncerLevelUnlockCoinsTableFromServer.
        string action = "staticDataApi.php?action=bouncerLevelUpMap&secret=YOUR_API_SECRET&bouncerID=-1";
        string baseStr = C_BaseStr.Substring(0, C_BaseStr.LastIndexOf('/') + 1);

        RequestArgs requestArgs = new RequestArgs(baseStr + action);

        ServicesCallback serviceCallback = (GameObject sender, RequestArgs args, RequestResult result) =>
        {
            if (result.Success)
            {
                string respond = result.www.text;
                Debug.Log(respond);

                Dictionary<string, object> jsonObj = Json.Deserialize(respond) as Dictionary<string, object>;

                data.StaticData.readBouncerLevelUnlockCoinsTableFromServer(jsonObj);
            }
            else
            {
                string error = result.www.error;
                Debug.Log("error " + error);
            }
            return;
        };
        ServerServicesManager.Instance.SendRequest(serviceCallback, requestArgs);

    }

    #endregion


    #region Singleton

    void Awake()
    {
        // Unlike the other singletons, Load runs before the duplicate check here, so even an
        // instance that destroys itself loads the saved data first.
        _Awake();
        InitializeSingleton();
    }

    void Start()
    {
        if (!_Started)
        {
            if (_KeepOnLoad)
                DontDestroyOnLoad(gameObject);
            _Start();
            _Started = true;
        }
    }
    private static HB_UserAccount _Instance; public static HB_UserAccount Instance
    {
        get
        {
			if (_Instance == null)
			{
				// get it from the scene
				_Instance = FindObjectOfType(typeof(HB_UserAccount)) as HB_UserAccount;
			}
			if (_Instance == null)
			{
				// couldnt find one, creating a new one
				_Instance = new GameObject(typeof(HB_UserAccount).Name).AddComponent<HB_UserAccount>();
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
            }
        }
    }
    #endregion
}
