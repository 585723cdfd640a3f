/*
 * Plays Level_1 through mouse drags and axis and button input, checking the intro camera, the pull
 * and launch of a shell, the camera controls, and the win and loss screens. Play.PlayOut spends
 * the shells from one pull point, and a ScoreServer, where used, supplies the top score and rank.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A Level_1 played through the example's scene and the player's input.
public class ThrowTests
{
	/// <summary>
	/// Pull points below and behind the hinge: the first leads to a beheading, the second only
	/// knocks the snowman, as the tests that throw from them expect.
	/// </summary>
	static readonly Vector3 Beheads = Level.Hinge + new Vector3(-10, -8, 0);
	static readonly Vector3 KnocksTheSnowman = Level.Hinge + new Vector3(-9, -6, 0);

	static InputManager Ready() { return Host.Level1(); }

	static float CameraX { get { return Camera.main.transform.position.x; } }

	[Fact]
	public void IntroZoomsToTheSnowmanUntilAClick()
	{
		Host.Fresh();
		PlayerPrefs.SetInt("help_football", 1);
		Play.StartLevel("Level_1");
		Play.Seconds(2);
		// Two seconds in, with no click, the camera is past the hinge's x plus 17.
		Assert.True(CameraX > Level.Hinge.x + 17, "zooming towards the intro zoom position");
		Assert.Contains("intro", Engine.played);
		Play.Click(10, 10);
		Play.Seconds(2);
		Assert.True(CameraX < Level.Hinge.x + 10, "after the click the camera goes back to the catapult");
	}

	[Fact]
	public void IntroSoundIsSkippedWhenTheLevelIsReloaded()
	{
		Host.Fresh();
		PlayerPrefs.SetInt("ReloadingLevel", 1);
		PlayerPrefs.SetInt("help_football", 1);
		Play.StartLevel("Level_1");
		Play.Seconds(1);
		Assert.DoesNotContain("intro", Engine.played);
		// A set ReloadingLevel flag suppresses the intro clip and is reset to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("ReloadingLevel"));
	}

	[Fact]
	public void PullAndReleaseLaunchesTheShellsProjectile()
	{
		InputManager input = Ready();
		GameObject shell1 = input.projectileShells[0], shell2 = input.projectileShells[1];
		Animation sparty = GameObject.Find("Sparty Model").GetComponent<Animation>();
		Play.MouseToWorld(Level.Hinge + new Vector3(-0.5f, -0.5f, 0));
		Engine.MouseHeld(true);
		Play.Seconds(0.5f);
		for (int i = 0; i < 10; i++)
		{
			Play.MouseToWorld(Beheads);
			Engine.Step();
		}
		// After ten frames at Beheads the shell sits exactly on the pointer and faces away from
		// the hinge, with a dot product under -0.99 against the aim.
		Assert.Equal(Beheads, shell1.transform.position);
		Assert.True(Vector3.Dot(shell1.transform.up, (Level.Hinge - Beheads).normalized) < -0.99f, "the shell points back along the aim");
		Assert.Equal(2, GameObject.Find("Path Renderer").GetComponent<LineRenderer>().positions.Length);
		Assert.True(sparty.IsPlaying("leanBack"));
		Engine.MouseHeld(false);
		Engine.Step();
		// Release destroys the shell and launches input.Target at over 10 in x with its trail on;
		// Skip(1) passes over the first played clip, so draw and shoot are the next two.
		Assert.True(shell1 == null);
		Assert.NotNull(input.Target);
		Assert.True(input.Target.rigidbody.velocity.x > 10);
		Assert.True(input.ParticleTrail.IsActive);
		Assert.Equal(new[] { "draw", "shoot" }, Engine.played.Skip(1).Take(2));
		Assert.Equal(1f, sparty["down"].speed);
		Engine.Step(2);
		Assert.Empty(GameObject.Find("Path Renderer").GetComponent<LineRenderer>().positions);
		Play.Seconds(16);
		Assert.True(Vector3.Distance(Level.Hinge, shell2.transform.position) < 0.5f, "the next shell slides in");
	}

	[Fact]
	public void SpartyWalksBackwardThenForwardToHisPlaceBehindTheCatapult()
	{
		Ready();
		Transform sparty = GameObject.Find("Sparty").transform;
		AnimationState walk = GameObject.Find("Sparty Model").GetComponent<Animation>()["walk-in"];
		sparty.position = new Vector3(Level.Hinge.x + 1, 0, 0);
		Engine.Step(5);
		// The sign of the walk-in speed follows Sparty's side of the hinge: backward at x plus 1,
		// forward at x minus 8, and the walk stops within 4 seconds.
		Assert.True(walk.enabled && walk.speed < 0, "walking backward");
		sparty.position = new Vector3(Level.Hinge.x - 8, 0, 0);
		Engine.Step();
		Assert.True(walk.enabled && walk.speed > 0, "walking forward");
		sparty.position = new Vector3(Level.Hinge.x + 1, 0, 0);
		Engine.Step();
		Assert.True(walk.enabled && walk.speed < 0, "backward again");
		Play.Seconds(4);
		Assert.False(walk.enabled);
	}

	[Fact]
	public void APullTooShortPutsTheShellBack()
	{
		InputManager input = Ready();
		// A pull to -1, -0.6, about 1.17 units, is too short: there is no target, the shell
		// returns to the hinge and no shoot clip plays.
		Play.Throw(Level.Hinge + new Vector3(-1, -0.6f, 0));
		Assert.Null(input.Target);
		Assert.Equal(Level.Hinge, input.projectileShells[0].transform.position);
		Assert.DoesNotContain("shoot", Engine.played);
	}

	[Fact]
	public void CameraFollowsTheShotPansAndZooms()
	{
		InputManager input = Ready();
		Camera cam = Camera.main;
		float zoom = cam.orthographicSize;
		Engine.SetAxis("Mouse ScrollWheel", 1);
		Play.Seconds(1);
		Engine.SetAxis("Mouse ScrollWheel", 0);
		Play.Seconds(1);
		// A second of scroll wheel at 1 shrinks orthographicSize by more than 3; ZoomOut held for
		// 3 seconds stays within half a unit of cameraZoomMax.
		Assert.True(cam.orthographicSize < zoom - 3);
		Engine.SetButton("ZoomOut", true);
		Play.Seconds(3);
		Engine.SetButton("ZoomOut", false);
		Assert.True(cam.orthographicSize > zoom && cam.orthographicSize <= input.cameraZoomMax + 0.5f);
		Engine.SetButton("ZoomIn", true);
		Play.Seconds(3);
		Engine.SetButton("ZoomIn", false);
		float before = CameraX;
		Engine.SetButton("PanRight", true);
		Play.Seconds(1);
		Engine.SetButton("PanRight", false);
		Assert.True(CameraX > before + 10);
		Engine.SetKey(KeyCode.Space, true);
		Engine.Step();
		Engine.SetKey(KeyCode.Space, false);
		Play.Seconds(1);
		// Space after the pan brings the camera back left of where the pan started, and after a
		// throw it moves over 5 units with the shot.
		Assert.True(CameraX < before);
		Play.Throw(Beheads);
		float launched = CameraX;
		Play.Seconds(2);
		Assert.True(CameraX > launched + 5, "following the shot");
	}

	[Fact]
	public void BeheadingScoresAndShowsItsPopups()
	{
		Ready();
		Play.Throw(Beheads);
		Assert.True(Engine.RunUntil(() => GameManager.Instance.GameEnded, 5));
		// At least 5500 is the 500 head popup plus the 5000 one; the dead face sets the first
		// material's texture offset to 0, -0.5.
		Assert.True(GameManager.Instance.Score >= 5500);
		Assert.Equal("SCORE: " + GameManager.Instance.Score, Play.Ui.screenScoreText.text);
		Assert.NotNull(GameObject.Find("Points 500(Clone)"));
		Assert.NotNull(GameObject.Find("Points 5000(Clone)"));
		SnowmanFaceManager faces = GameObject.Find("Snowman").GetComponent<SnowmanFaceManager>();
		Assert.Equal(SnowmanFaceManager.SnowmanStates.SnowmanDead, faces.FaceState);
		Assert.Equal(new Vector2(0, -0.5f), faces.snowmanFaceRenderer.materials[0].mainTextureOffset);
		Assert.True(GameObject.Find("SNOWMAN_BASE").GetComponent<SnowmanExplode>().isDestroyed);
		Play.Seconds(6);
		Assert.Null(GameObject.Find("SNOWMAN_BASE"));
		Assert.NotNull(GameObject.Find("Snow Explosion(Clone)"));
	}

	[Fact]
	public void WinShowsScoreShieldsAndRankAndUnlocksTheNextLevel()
	{
		using (ScoreServer server = new ScoreServer())
		{
			Ready();
			Play.UseServer(server);
			Play.PlayOut(Beheads);
			UIManager ui = Play.Ui;
			Assert.True(Play.Won);
			int score = GameManager.Instance.Score;
			Assert.True(score >= 15500, "the unused shell gives 10000");
			// With no stored score, the result is both the new score and the high score, and it
			// earns one new shield.
			Assert.Equal(score.ToString(), ui.winNewScoreText.text);
			Assert.Equal(score.ToString(), ui.winHighScoreText.text);
			Assert.Equal(score, PlayerPrefs.GetInt("Level_1"));
			Assert.Equal(1, Play.Shown(ui.winNewShield1, ui.winNewShield2, ui.winNewShield3));
			Assert.True(PlayerPrefs.HasKey("Level_2"));
			Assert.False(ui.UItoHide[0].activeSelf);
			Assert.Contains("extra ball 1", Engine.played);
			Assert.Contains("victory", Engine.played);
			// The analytics hit, the server's top score and rank 1, and a did of 1 in PlayerPrefs
			// are checked while the ScoreServer is in use.
			Assert.Contains("Level Victory|Level_1||-1", Analytics.gua.sentHits);
			Assert.Equal(score.ToString(), ui.topHighScoreText.text);
			Assert.Equal("1", ui.rankText.text);
			Assert.Equal("1", PlayerPrefs.GetString("did"));
			Play.Seconds(4);
			AudioSource music = GameManager.Instance.audio;
			Assert.Equal("end loop", music.clip.name);
			Assert.True(music.isPlaying && music.loop);
		}
	}

	[Fact]
	public void WinKeepsAHigherHighScoreAndShowsItsShields()
	{
		Ready();
		PlayerPrefs.SetInt("Level_1", 35000);
		Play.PlayOut(Beheads);
		UIManager ui = Play.Ui;
		Assert.True(Play.Won);
		Assert.Equal(35000, PlayerPrefs.GetInt("Level_1"));
		Assert.Equal("35000", ui.winHighScoreText.text);
		// A stored 35000 beats this win: it stays saved and fills all three high-score shields
		// while the new score gets one, and without a server both rank and top read Not available.
		Assert.Equal(3, Play.Shown(ui.winShield1, ui.winShield2, ui.winShield3));
		Assert.Equal(1, Play.Shown(ui.winNewShield1, ui.winNewShield2, ui.winNewShield3));
		Assert.Equal("Not available", ui.rankText.text);
		Assert.Equal("Not available", ui.topHighScoreText.text);
	}

	[Fact]
	public void LoseShowsTheFailMenuAfterTheLastShell()
	{
		using (ScoreServer server = new ScoreServer())
		{
			Ready();
			Play.UseServer(server);
			PlayerPrefs.SetInt("Level_1", 20000);
			Play.PlayOut(KnocksTheSnowman);
			UIManager ui = Play.Ui;
			Assert.True(Play.Lost);
			Assert.Contains("snowman hit", Engine.played);
			// Every rigidbody must still be above y 0 after the last shell, so nothing sank
			// through the ground.
			Assert.All(Engine.Scene.Where(go => go.GetComponent<Rigidbody>() != null), go => Assert.True(go.transform.position.y > 0, go.name + " sank"));
			Assert.False(Play.Won);
			Assert.Equal("20000", ui.failHighScoreText.text);
			Assert.Equal(2, Play.Shown(ui.loseShield1, ui.loseShield2, ui.loseShield3));
			Assert.True(GameObject.Find("Sparty Model").GetComponent<Animation>().IsPlaying("sad"));
			Assert.Equal(SnowmanFaceManager.SnowmanStates.PlayerLost, GameObject.Find("Snowman").GetComponent<SnowmanFaceManager>().FaceState);
			Assert.Contains("snowman laugh", Engine.played);
			Assert.Contains("Level Lost|Level_1||-1", Analytics.gua.sentHits);
			Assert.Equal("20000", ui.topHighScoreText.text);
			Assert.Equal(20000, PlayerPrefs.GetInt("Level_1"));
		}
	}

	[Fact]
	public void ARankOfOneBelowTheServersTopShowsAQuestionMark()
	{
		Ready();
		PlayerPrefs.SetInt("Level_1", 9000);
		// SetTopHighScore takes a top score and a rank: rank 1 with a top of 12000, above the
		// local 9000, shows ?; an equal top shows 1; rank 2 shows as given, along with the top.
		GameManager.Instance.SetTopHighScore("12000", "1");
		Assert.Equal("?", Play.Ui.rankText.text);
		GameManager.Instance.SetTopHighScore("9000", "1");
		Assert.Equal("1", Play.Ui.rankText.text);
		GameManager.Instance.SetTopHighScore("12000", "2");
		Assert.Equal("2", Play.Ui.rankText.text);
		Assert.Equal("12000", Play.Ui.topHighScoreText.text);
	}
}
