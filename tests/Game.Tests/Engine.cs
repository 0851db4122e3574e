// Starts each test on a clean engine stand-in with its own data folder; the tests share the engine's statics, so they run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Player.Reset();
		Player.DataPath = dataPath;
		Player.SetScreen(720, 1280);
	}

	public void Dispose()
	{
		Player.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
