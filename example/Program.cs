// The start: plays Level_1 in the stand-in engine from a throw to the win or fail menu.
// Usage: dotnet run --project example [-- PULL_X PULL_Y]   (the pull-back point in world units)
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The default pull point is Hinge + (-10, -8), that is (5, 1, 0).
		Vector3 pull = Level.Hinge + new Vector3(-10, -8, 0);
		// Only exactly two arguments replace it, parsed with the invariant culture so decimals use
		// a dot; any other count keeps the default, and unparsable numbers throw.
		if (args.Length == 2)
			pull = new Vector3(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture), 0);

		// The score server lives for the whole run; Play.UseServer routes HttpClient through it as
		// a proxy.
		using (ScoreServer server = new ScoreServer())
		{
			Play.UseServer(server);
			Console.WriteLine("Saved preferences: " + Engine.PrefsFile);
			Console.WriteLine("Level_1: the saved high score is " + PlayerPrefs.GetInt("Level_1"));
			Play.StartLevel("Level_1");
			if (Play.Ui.help.activeSelf)
			{
				Console.WriteLine("First visit: the football help shows, time stopped; closing it");
				Play.CloseHelpIfShown();
			}
			// Six seconds of frames, (int)(6 / Engine.frameTime) steps, pass before the first
			// throw.
			Play.Seconds(6);
			Console.WriteLine("Throwing, pulled back to " + pull);
			Play.PlayOut(pull);

			UIManager ui = Play.Ui;
			Console.WriteLine(ui.screenScoreText.text);
			if (Play.Won)
			{
				Console.WriteLine("WIN: score " + ui.winNewScoreText.text + ", shields " + Play.Shown(ui.winNewShield1, ui.winNewShield2, ui.winNewShield3));
				Console.WriteLine("High score " + ui.winHighScoreText.text + ", shields " + Play.Shown(ui.winShield1, ui.winShield2, ui.winShield3));
			}
			else if (Play.Lost)
			{
				Console.WriteLine("FAIL: high score " + ui.failHighScoreText.text + ", shields " + Play.Shown(ui.loseShield1, ui.loseShield2, ui.loseShield3));
			}
			else
			{
				// Reached when PlayOut's final 60-second wait ends with neither menu shown.
				Console.WriteLine("The level did not end");
			}
			Console.WriteLine("Top score " + ui.topHighScoreText.text + ", rank " + ui.rankText.text);
			Console.WriteLine("Sounds: " + string.Join(", ", Engine.played));
		}
	}
}
