// Test helpers: a fresh engine for each test, with its own saved preferences and no score server.
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	/// <summary>
	/// Deleted at the next Fresh, so preferences from one test never reach another.
	/// </summary>
	static string prefsFile;

	/// <summary>
	/// Tests share the static engine and GameManager.Instance, which is why parallel test runs are
	/// turned off for the assembly.
	/// </summary>
	public static void Fresh()
	{
		Engine.Reset();
		if (prefsFile != null) File.Delete(prefsFile);
		// GetTempFileName creates a new empty file, so every test starts with no saved
		// preferences.
		Engine.PrefsFile = prefsFile = Path.GetTempFileName();
		// Tests that count analytics hits start from zero.
		Analytics.gua.sentHits.Clear();
		// Without a server, score lookups fail and cards read "Not available".
		Play.UseServer(null);
	}

	// Level_1 after its intro, ready for a throw.
	public static InputManager Level1()
	{
		Fresh();
		PlayerPrefs.SetInt("help_football", 1);
		Play.StartLevel("Level_1");
		// Six seconds of play cover the intro.
		Play.Seconds(6);
		return GameManager.Instance.InputManager;
	}

	// A level with only its GameManager and UI: nothing resets ObjectsAreMoving each frame.
	public static void Arena()
	{
		Fresh();
		Engine.Start("Level_5", () =>
		{
			UIManager ui = Level.Add<UIManager>(Level.Make("Level UI Canvas"));
			ui.screenScoreText = Level.MakeText("Score", ui.transform);
			ui.screenHighScoreText = Level.MakeText("High Score", ui.transform);
			Level.Add<GameManager>(Level.Make("GameManager"));
		});
		// One step so the components' Start methods run.
		Engine.Step();
	}

	/// <summary>
	/// Exact name match, so clones must be counted as "&lt;name&gt;(Clone)".
	/// </summary>
	public static int Count(string name) { return Engine.Scene.Count(go => go.name == name); }
}
