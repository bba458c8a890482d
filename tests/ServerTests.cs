/*
 * Tests Facebook connect and the sync with the game server, which Game.Boot serves locally at
 * Play.Server. The setting HB_FB_USER decides which user a Connect click logs in as. Play's
 * constructor clears it, so it has to be set before the click. Other players and their messages
 * are made with Friend and Post, which speak to the server directly. The game picks them up when a
 * scene opens: entering stage selection syncs the player, and management loads the ranking and
 * messages. Answers from getMessages are checked as raw JSON rows.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Facebook connect and the game server (the stand-in that Play points the setting at).</summary>
public class ServerTests : Play
{
	[Fact]
	public void ConnectLogsInTheSetUserSavesItsIdHidesConnectAndGoesOn()
	{
		Environment.SetEnvironmentVariable("HB_FB_USER", "1001");
		ToMainMenu();
		Run("click Connect_btn");
		Assert.True(FB.IsLoggedIn);
		Assert.False(Visible("Connect_btn"));
		Reach(SceneMap.Comic);
		// This checks the id stored in player prefs under "UserData", not only the copy held in
		// memory.
		Assert.Equal("1001", PlayerPrefsSerializer.Load<UserData>("UserData").FacebookID);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ConnectWithNoUserOpensTheErrorWizard()
	{
		ToMainMenu();
		// HB_FB_USER was cleared in Play's constructor, so the login has no user and fails.
		Run("click Connect_btn", "frames 2");
		Assert.False(FB.IsLoggedIn);
		Assert.True(Visible("Error_wizard"));
		Assert.Null(HB_UserAccount.Instance.data.FacebookID);
		Assert.Equal("MainMenu", Game.SceneName);
	}

	[Fact]
	public void EnteringStageSelectionSyncsANewPlayerGetsAnIdAndNewerServerDataComesBack()
	{
		ToMainMenu();
		ToStageSelection();
		int id = HB_UserAccount.Instance.data.PlayerID;
		Assert.True(id > 0);

		// The same player syncs later from another device, with more coins.
		var other = HB_UserAccount.Instance.data.ToDictionary();
		// A lastActionTime five minutes ahead makes this record newer than the device's own, so
		// the next sync takes the server's copy, with 5000 more coins.
		other["lastActionTime"] = DateTime.UtcNow.AddMinutes(5).ToString("yyyy-MM-dd HH:mm:ss");
		var tokens = (System.Collections.Generic.List<int>)other["ownToken"];
		tokens[(int)Token.Coin] += 5000;
		Post("action", "sync", "json", MiniJSON.Json.Serialize(other));

		// Leaving stage selection and entering it again runs a second sync. The player keeps the
		// same id and gets the posted coin count.
		Run("click Back_btn");
		Reach(SceneMap.MainMenu);
		Run("frames 2");
		ToStageSelection();
		Assert.Equal(tokens[(int)Token.Coin], HB_UserAccount.Instance.data.numberOfCoins());
		Assert.Equal(id, HB_UserAccount.Instance.data.PlayerID);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABetterScoreThanAFriendsShowsTheRankUpOnTheResultScreen()
	{
		// Friend 2002 has 3000 points on 1-1, so the player's 3,220 puts them first and the friend
		// second.
		Friend("2002", Stage.s011, 3000, Bouncer.Sneaky);
		ConnectToStageSelection("1001");
		ToManagement();
		Run("click Start_btn", "click Start_btn");
		Reach(SceneMap.Battle);
		// Stage 1-1 played as the battle tests do: over the pit and the obstacles to the portal, 3,220 points.
		Run("wait 8", "tap", "wait 0.4", "tap", "wait 4.1", "tap", "wait 6", "click Main_btn");
		Reach(SceneMap.Result);
		// NoThanks dismisses the first result phase, and the rank-up wizard follows.
		Run("frames 2", "click NoThanks_btn");
		Assert.True(Visible("Rankup_wizard"));
		string Row(string record, string label) => Game.FindVisible(record).transform.Find(label).GetComponent<UILabel>().text;
		Assert.Equal("1", Row("MyRecord", "Rank_text"));
		Assert.Equal("3,220", Row("MyRecord", "PlayerScore_text"));
		Assert.Equal("2", Row("OtherRecord", "Rank_text"));
		Assert.Equal("2002", Row("OtherRecord", "PlayerName_text"));
		Assert.Equal("3,000", Row("OtherRecord", "PlayerScore_text"));

		Run("click Share_btn");
		// The feed is addressed to the beaten friend's id and states the margin: 3220 − 3000 =
		// 220.
		Assert.Contains("FB.Feed to '2002': Ranking Change - 2002, I have beaten your score at level 1-1!\nI got 3220 points...220 points more", Log);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Connects as the given Facebook user, a returning player who has played the
	/// tutorial: on to stage selection, where the sync registers the player.</summary>
	void ConnectToStageSelection(string user)
	{
		Environment.SetEnvironmentVariable("HB_FB_USER", user);
		ToMainMenu();
		// Winning s003 counts the tutorial as played, and setting FirstTime to 0 skips the comic,
		// so Connect leads to stage selection.
		HB_UserAccount.Instance.data.winStage(Stage.s003);
		HB_UserPreference.Instance.Set_FirstTime(0);
		Run("click Connect_btn");
		Reach(SceneMap.StageSelection);
		Run("frames 2");
	}

	[Fact]
	public void RankingListsTheFriendsSendHeartSendsOneAndASecondTooSoonIsRefused()
	{
		Friend("2002", Stage.s011, 800);
		Friend("3003", Stage.s011, 1200, Bouncer.Sneaky);
		ConnectToStageSelection("1001");
		ToManagement();
		// Rows are ordered by score on 1-1: 3003 (1200), then 2002 (800), then 1001 with no score
		// there. Substring(17) removes "PlayerName_text: ".
		Assert.Equal(new[] { "3003", "2002", "1001" }, Game.Labels().Where(l => l.StartsWith("PlayerName_text")).Select(l => l.Substring(17)));

		Run("click SendHeart_btn", "frames 2");  // the last row with the button: 2002 (the player's own row has none)
		Assert.Equal("A message is sent.", Label("Message_text"));
		// The row's third field is "0" after a heart is sent, and "1" after hearts are requested
		// (see the end of the next test).
		Assert.Contains("[\"1001\",\"1001\",\"0\"", Post("action", "getMessages", "facebookID", "2002"));
		Run("click Ok_btn", "click Back_btn");
		Reach(SceneMap.StageSelection);
		Run("frames 2");
		ToManagement();
		// The second send, made after reopening management, is refused as too frequent.
		Run("click SendHeart_btn", "frames 2");
		Assert.Equal("You cannot send message so frequently. \nPlease wait and try again later.", Label("Message_text"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MessagesListTheHeartsAndRequestsAcceptOneAcceptAllAndRequestHearts()
	{
		Friend("2002", Stage.s011, 800);
		Friend("3003", Stage.s011, 1200);
		ConnectToStageSelection("1001");
		// Before management opens, 1001 holds one heart request (from 3003) and two hearts (from
		// 2002 and 3003). They are listed in that order.
		Post("action", "sendRequests", "facebookID", "3003");
		Post("action", "sendMessage", "fromFacebookID", "2002", "toFacebookID", "1001");
		Post("action", "sendMessage", "fromFacebookID", "3003", "toFacebookID", "1001");
		ToManagement();
		Run("click Mail_btn", "frames 2");
		Assert.Equal(new[] { "You have received a \nheart request from \n3003", "You have received a \nheart from 2002", "You have received a \nheart from 3003" },
			Game.Labels().Where(l => l.StartsWith("HeartMessage_text: ")).Select(l => l.Substring(19)));
		int hearts = HB_UserAccount.Instance.data.numberOfHearts();

		// Accepting the last row takes the heart from 3003, which adds one heart and leaves two
		// rows.
		Run("click Accept_btn", "frames 2");  // the last row: the heart from 3003
		Assert.Equal("A message is processed.", Label("Message_text"));
		Assert.Equal(hearts + 1, HB_UserAccount.Instance.data.numberOfHearts());
		Assert.Equal(2, Game.Labels().Count(l => l.StartsWith("HeartMessage_text: ")));

		// AcceptAll answers the remaining request, sending one message, and takes the remaining
		// heart. After that, 1001's queue answers "[]".
		Run("click Ok_btn", "click AcceptAll_btn", "frames 2");
		Assert.Equal("You have sent 1 message(s)\nand received 1 heart(s).", Label("Message_text"));
		Assert.Equal(hearts + 2, HB_UserAccount.Instance.data.numberOfHearts());
		Assert.Contains("[\"1001\",\"1001\",\"0\"", Post("action", "getMessages", "facebookID", "3003"));  // the request answered
		Assert.Equal("[]", Post("action", "getMessages", "facebookID", "1001"));

		Run("click Ok_btn", "click Close_btn", "click HeartAdd_btn", "frames 2", "click Request_btn", "frames 2");
		Assert.Equal("You have sent message(s) \nto request hearts.", Label("Message_text"));
		Assert.Contains("[\"1001\",\"1001\",\"1\"", Post("action", "getMessages", "facebookID", "2002"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LogoutInSettingsLogsOutOfFacebookClearsTheIdsAndGoesBackToTheMainMenu()
	{
		ConnectToStageSelection("1001");
		int id = HB_UserAccount.Instance.data.PlayerID;
		ToManagement();
		Run("click Setting_btn", "frames 2", "click Logout_btn", "frames 2");
		Assert.False(FB.IsLoggedIn);
		Assert.Null(HB_UserAccount.Instance.data.FacebookID);
		Assert.NotEqual(id, HB_UserAccount.Instance.data.PlayerID);  // the sync registered a new player
		Assert.Equal("Success to logout", Label("Message_text"));
		Assert.False(Visible("Logout_btn"));

		Run("click Ok_btn");
		Reach(SceneMap.MainMenu);
		Run("frames 2");
		Assert.True(Visible("Connect_btn"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithTheServerUnreachableManagementStillOpensEachTime()
	{
		ConnectToStageSelection("1001");
		// FreePort releases the port it finds, so the game's server calls fail to connect.
		// Management must still open, both times, without errors.
		Environment.SetEnvironmentVariable("HB_SERVER", "http://127.0.0.1:" + FreePort() + "/dev/hb.php?");  // nothing listens there
		ToManagement();
		Run("click Back_btn");
		Reach(SceneMap.StageSelection);
		Run("frames 2");
		ToManagement();
		Assert.Empty(Engine.Errors);
	}
}
