using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the player on a fresh data folder (as a new install) and drives it with the player's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "boop-test-" + Guid.NewGuid().ToString("N"));
	protected Host host;

	//The settings a test may change (environment variables); each gets its value back after the test
	static readonly string[] settings = { "BOOP_URL_MAP", "BOOP_OS", "BOOP_SCREEN", "LANG", "LC_ALL" };
	readonly Dictionary<string, string> settingValues = new Dictionary<string, string>();

	protected GameTest()
	{
		foreach (string setting in settings)
		{
			settingValues[setting] = Environment.GetEnvironmentVariable(setting);
		}
		Directory.CreateDirectory(dataDir);
		Restart();
	}

	/// <summary>Starts the app (again) on the same data folder.</summary>
	protected void Restart(string urlMap = null)
	{
		Assert.Empty(Engine.LoggedExceptions);
		host = new Host(dataDir, urlMap);
		host.Start();
		UnityEngine.Random.InitState(7);
	}

	/// <summary>Runs player commands, one a line, and returns what they printed.</summary>
	protected string Run(string commands)
	{
		return host.Run(commands);
	}

	/// <summary>From a fresh start: the menu once the first scroll has ended.</summary>
	protected string ToMenu()
	{
		return Run("wait 10\nshow");
	}

	/// <summary>Marks the first-play tutorial as seen, as finishing it does.</summary>
	protected void SkipTutorial()
	{
		SaveLoad.GameSettings.TutorialShown = true;
	}

	/// <summary>Holds until the finger is within reach of the nose (the perfect spot) and releases.</summary>
	protected string BoopOnNose()
	{
		Run("hold");
		for (int i = 0; i < 300 && Vector2.Distance(host.Scene.Hand.FingerTipPosition, GameController.instance.nosePosition) > 0.3f; i++)
		{
			Engine.Step();
		}
		return Run("release\nshow");
	}

	/// <summary>Holds for a moment and releases while the hand is still far from the pet.</summary>
	protected string Miss()
	{
		return Run("hold\nwait 0.2\nrelease\nshow");
	}

	/// <summary>Presses that button (Play or PlayAgain), misses three times and waits for the result's buttons.</summary>
	protected string PlayToResult(string button = "Play")
	{
		Run("click " + button + "\nwait 2");
		Miss();
		Miss();
		Miss();
		return Run("wait 5\nshow");
	}

	public void Dispose()
	{
		List<Exception> logged = new List<Exception>(Engine.LoggedExceptions);
		Engine.Reset();
		Directory.Delete(dataDir, true);
		foreach (KeyValuePair<string, string> setting in settingValues)
		{
			Environment.SetEnvironmentVariable(setting.Key, setting.Value);
		}
		Assert.Empty(logged);
	}
}
