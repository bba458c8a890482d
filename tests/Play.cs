using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A test's game: the start program's own Game, booted in a fresh data folder, driven by the same
/// typed commands a player types.
/// </summary>
public class Play : IDisposable
{
	public readonly Game Game = new Game();
	readonly string _Dir = Path.Combine(Path.GetTempPath(), "hb-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>The setting HB_SERVER for every test: the game server stand-in on a free port of
	/// this machine, which Game.Boot starts afresh.</summary>
	public static readonly string Server = "http://127.0.0.1:" + FreePort() + "/dev/hb.php?";

	protected static int FreePort()
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public Play()
	{
		Environment.SetEnvironmentVariable("HB_DATA_DIR", _Dir);
		Environment.SetEnvironmentVariable("HB_FB_USER", null);
		Environment.SetEnvironmentVariable("HB_SERVER", Server);
		Debug.Echo = false;
		Game.Boot();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(_Dir, true); } catch (IOException) { }
	}

	/// <summary>Runs typed commands, one after another; returns what the last one printed.</summary>
	public string Run(params string[] commands)
	{
		string output = "";
		foreach (var c in commands) output = Game.Execute(c);
		return output;
	}

	/// <summary>Runs frames until the scene is loaded, failing after the given seconds.</summary>
	public void Reach(SceneMap scene, float seconds = 30f)
	{
		for (float t = 0; t < seconds && Application.loadedLevel != (int)scene; t += Engine.FrameTime) Engine.Frame();
		Assert.Equal(scene.ToString(), Game.SceneName);
	}

	/// <summary>From the splash screen through tap to start to the main menu.</summary>
	public void ToMainMenu()
	{
		Reach(SceneMap.TapToStart);
		Run("tap");
		Reach(SceneMap.MainMenu);
		Run("frames 2");
	}

	/// <summary>Posts an action to the game server stand-in as another client does, with fields
	/// given as name, value, ...; returns the answer.</summary>
	public static string Post(params string[] fields)
	{
		var form = new System.Collections.Generic.Dictionary<string, string> { { "secret", "YOUR_API_SECRET" } };
		for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		using var client = new System.Net.Http.HttpClient();
		return client.PostAsync(Server, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>Another player, bound to a Facebook id, syncs its data: a best score on one stage.</summary>
	public static void Friend(string facebookId, Stage stage, int score, Bouncer bouncer = Bouncer.Haha)
	{
		var highScore = Enumerable.Repeat(-1, Enum.GetValues(typeof(Stage)).Length).ToList();
		highScore[(int)stage] = score;
		Post("action", "sync", "json", MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object> {
			{ "playerID", -1 }, { "facebookID", facebookId }, { "lastActionTime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") },
			{ "usingBouncerID", (int)bouncer }, { "highScore", highScore } }));
	}

	/// <summary>A returning player (the comic seen) goes from the main menu to stage selection.</summary>
	public void ToStageSelection()
	{
		HB_UserPreference.Instance.Set_FirstTime(0);
		Run("click PlayNow_btn");
		Reach(SceneMap.StageSelection);
		Run("frames 2");
	}

	/// <summary>From stage selection, stage 1-1 chosen: the management scene.</summary>
	public void ToManagement()
	{
		Run("click SubStage_1_btn");
		Reach(SceneMap.Management);
		Run("frames 2");
	}

	/// <summary>Opens the battle of a stage by the game's own calls, as stage selection and management do.</summary>
	public void ToBattle(int main, int sub = 0)
	{
		ToMainMenu();
		HB_CurrentSession.Instance.MainStageSelected = main;
		HB_CurrentSession.Instance.SubStageSelected = sub;
		LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Battle, (int)SceneMap.Loading);
		Reach(SceneMap.Battle);
	}

	public bool Visible(string name) => Game.FindVisible(name) != null;
	public string Label(string name) => Game.FindVisible(name)?.GetComponent<UILabel>()?.text;
	public string Log => string.Join("\n", Debug.Lines);
}
