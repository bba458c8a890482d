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

public class FBResult { }

public static class FB
{
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		onInitComplete?.Invoke();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		string user = Environment.GetEnvironmentVariable("HB_FB_USER");
		IsLoggedIn = !string.IsNullOrEmpty(user);
		UserId = IsLoggedIn ? user : "";
		Debug.Log("FB.Login " + (IsLoggedIn ? "as " + user : "failed: no user is set"));
		callback?.Invoke(new FBResult());
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
		Debug.Log("FB.Logout");
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Debug.Log("FB.Feed to '" + toId + "': " + linkCaption + " - " + linkDescription + " (" + picture + ")");
		callback?.Invoke(new FBResult());
	}

	public static void AppRequest(string message, string[] to = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.AppRequest '" + title + "': " + message + (to != null ? " to " + string.Join(",", to) : ""));
		callback?.Invoke(new FBResult());
	}

	/// <summary>Starts the stand-in afresh, as a new start of the program would.</summary>
	public static void Reset() { IsLoggedIn = false; UserId = ""; }
}
