// Starts each test on a clean engine stand-in with its own data folder; the tests share the engine's statics, so they run one at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Quit();
		Player.DataPath = dataPath;
		Player.SetScreen(720, 1280);
	}

	protected static UIController UI { get { return ApplicationContainer.Instance.UIController; } }

	// Loads the first scene as the host does and runs frames until the location panel shows.
	protected static void Boot()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScene");
		Player.Run(1);
		for (int i = 0; i < 500 && (UI == null || UI.locationPanel == null || !UI.locationPanel.activeSelf); i++) Player.Run(1);
	}

	// A mouse tap on the screen point over an object, as the player taps it.
	protected static void Tap(GameObject target)
	{
		Player.MoveMouse(Camera.main.WorldToScreenPoint(target.transform.position));
		Player.Press(KeyCode.Mouse0); Player.Run(1);
		Player.Release(KeyCode.Mouse0); Player.Run(1);
	}

	// A click on the Button at a path below a panel ("" for the panel itself).
	protected static void Click(GameObject panel, string path)
	{
		Assert.True(Player.Click(path == "" ? panel : panel.transform.Find(path).gameObject), path);
		Player.Run(1);
	}

	protected static string Text(GameObject panel, string path) { return panel.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

	// A 7x7 layer of a level's matrixInfo, column by column.
	protected static string Grid(Func<int, int, int> cell)
	{
		return "[" + string.Join(",", Enumerable.Range(0, 7).Select(x => "[" + string.Join(",", Enumerable.Range(0, 7).Select(y => cell(x, y))) + "]")) + "]";
	}

	// Quits and starts the game again on the same data folder.
	protected void Restart()
	{
		Quit();
		Player.DataPath = dataPath;
		Boot();
	}

	// A port on this machine that nothing listens on, for a server stand-in that a test starts.
	protected static int FreePort()
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static Dictionary<FieldInfo, object> firstValues;

	// As a process that ends: no object is left, and the game's statics are back to their first values.
	static void Quit()
	{
		Player.Reset();
		if (firstValues == null)
		{
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (var type in typeof(ApplicationContainer).Assembly.GetTypes())
				if (!type.ContainsGenericParameters)
					foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsLiteral && !field.IsInitOnly) firstValues[field] = Copy(field.GetValue(null));
		}
		else
			foreach (var pair in firstValues) pair.Key.SetValue(null, Copy(pair.Value));
	}

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if ((value is IList || value is IDictionary) && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	public void Dispose()
	{
		Quit();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
