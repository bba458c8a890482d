// Stand-in for the Facebook SDK's FB class: no Facebook is reached. Login logs in the user id that
// the setting HB_FB_USER names and fails where none is set; Feed and AppRequest print what they
// would post and call back.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; }
	public string Error { get; }
}

public static class FB
{
	static bool _Initialized;
	public static bool IsInitialized => _Initialized;
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";
	public static string AccessToken { get; private set; } = "";

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		_Initialized = true;
		onInitComplete?.Invoke();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		string user = Environment.GetEnvironmentVariable("HB_FB_USER");
		IsLoggedIn = !string.IsNullOrEmpty(user);
		UserId = IsLoggedIn ? user : "";
		AccessToken = IsLoggedIn ? "token-" + user : "";
		Debug.Log("FB.Login " + (IsLoggedIn ? "as " + user : "failed: no user is set"));
		callback?.Invoke(IsLoggedIn ? new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + user + "\"}") : new FBResult("", "Login cancelled"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
		AccessToken = "";
		Debug.Log("FB.Logout");
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Debug.Log("FB.Feed to '" + toId + "': " + linkCaption + " - " + linkDescription + " (" + picture + ")");
		callback?.Invoke(IsLoggedIn ? new FBResult("{\"id\":\"" + UserId + "_feed\"}") : new FBResult("", "Not logged in"));
	}

	public static void AppRequest(string message, string[] to = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.AppRequest '" + title + "': " + message + (to != null ? " to " + string.Join(",", to) : ""));
		callback?.Invoke(IsLoggedIn ? new FBResult("{\"request\":\"1\"}") : new FBResult("", "Not logged in"));
	}

	/// <summary>Starts the stand-in afresh, as a new start of the program would.</summary>
	public static void Reset() { _Initialized = false; IsLoggedIn = false; UserId = ""; AccessToken = ""; }
}
