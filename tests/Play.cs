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

	public Play()
	{
		Environment.SetEnvironmentVariable("HB_DATA_DIR", _Dir);
		Environment.SetEnvironmentVariable("HB_FB_USER", null);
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

	public bool Visible(string name) => Game.FindVisible(name) != null;
	public string Label(string name) => Game.FindVisible(name)?.GetComponent<UILabel>()?.text;
	public string Log => string.Join("\n", Debug.Lines);
}
