using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : IDisposable
{
	readonly string _Dir = Path.Combine(Path.GetTempPath(), "hb-test-" + Guid.NewGuid().ToString("N"));

	public SaveTests()
	{
		Environment.SetEnvironmentVariable("HB_DATA_DIR", _Dir);
		Engine.Reset();
	}

	public void Dispose() => Directory.Delete(_Dir, true);

	[Fact]
	public void PlayersDataIsSavedAndLoadedBackByANewStart()
	{
		var data = UserData.Load(new StaticData());
		data.addCoins(250);
		data.winStage(Stage.s011);
		Assert.True(data.useBouncer(Bouncer.Haha));
		data.Save();

		Engine.Reset();
		var loaded = UserData.Load(new StaticData());

		Assert.Equal(250, loaded.numberOfCoins());
		Assert.Equal(data.getUnlockedStages(), loaded.getUnlockedStages());
		Assert.Equal(data.LastActionTime, loaded.LastActionTime);
	}
}
