/*
 * Starts levels and checks their first state: zero score, the high score kept under the level's
 * own PlayerPrefs key, the title, LastPlayed, and whether help pauses time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	[Fact]
	public void LevelStartShowsScoreHighScoreAndTitle()
	{
		Host.Fresh();
		PlayerPrefs.SetInt("Level_3", 12345);
		Play.StartLevel("Level_3");
		UIManager ui = Play.Ui;
		Assert.Equal("SCORE: 0", ui.screenScoreText.text);
		Assert.Equal("HIGHSCORE: 12345", ui.screenHighScoreText.text);
		Assert.Equal("Title 3", GameObject.Find("Title").GetComponent<Text>().text);
		Assert.Equal(3, PlayerPrefs.GetInt("LastPlayed"));
		Assert.False(ui.help.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void NewBallHelpOpensOnFirstVisitOnly()
	{
		Host.Fresh();
		Play.StartLevel("Level_1");
		Assert.True(Play.Ui.help.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// Time is restarted by hand so the last check shows that the second start left it running.
		Time.timeScale = 1;
		Play.StartLevel("Level_1");
		Assert.False(Play.Ui.help.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}
}
