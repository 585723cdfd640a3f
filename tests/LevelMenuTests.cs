/*
 * Starts real levels through Play.StartLevel and clicks the in-level pause, help and leave
 * buttons, checking Time.timeScale, panel positions and Application.loadedLevelName after each
 * click. Ready gives every call a fresh engine with the football help preference set before the
 * level starts. Within a test, later steps either reuse that level or call Ready again for a new
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Pause, help, leaving a level and the next level, in the example's Level_1 scene.
public class LevelMenuTests
{
	static UIManager Ready(string level = "Level_1")
	{
		Host.Fresh();
		PlayerPrefs.SetInt("help_football", 1);
		Play.StartLevel(level);
		return Play.Ui;
	}

	static GameObject Find(string name) { return GameObject.Find(name); }

	[Fact]
	public void PauseButtonOpensThePanelAndResumeClosesIt()
	{
		Ready();
		PauseMenuController panel = Find("Pause Menu").GetComponent<PauseMenuController>();
		// The grey overlay is captured before pausing so its enabled flag can be checked on both
		// sides of the pause.
		MeshRenderer grey = panel.greyTex;
		Engine.Step(20);
		// This is the panel's resting spot after 20 frames, and resuming must return it there.
		Vector3 hidden = panel.transform.position;
		Play.Click(Find("Pause Button"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(grey.enabled);
		Engine.Step(20);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0), panel.transform.position);
		// A second press of the pause button while paused keeps time stopped; only Resume sets it
		// back to 1.
		Play.Click(Find("Pause Button"));
		Assert.Equal(0f, Time.timeScale);
		Play.Click(Find("Resume"));
		Assert.Equal(1f, Time.timeScale);
		Engine.Step(20);
		Assert.Equal(hidden, panel.transform.position);
		Assert.False(grey.enabled);
		Assert.False(Find("Resume").GetComponent<resumePlay>().enabled);
	}

	[Fact]
	public void NewPauseMenuSlidesAndStopsTimeOutsideTheMainMenu()
	{
		Ready();
		PauseMenu pause = Level.Add<PauseMenu>(Level.Make("New Pause"));
		pause.menu = Level.Add<RectTransform>(Level.Make("Menu Panel"));
		pause.mask = Level.Hidden("Pause Mask", null);
		Engine.Step();
		pause.StartPause();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.mask.activeSelf);
		// 61 frames give the slide time to finish at newV. Ending the pause slides the menu back
		// to origV and restores time.
		Engine.Step(61);
		Assert.Equal(pause.newV, pause.menu.anchoredPosition);
		pause.EndPause();
		Engine.Step(61);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pause.mask.activeSelf);
		Assert.Equal(pause.origV, pause.menu.anchoredPosition);

		// In Main_Menu the same StartPause still slides the menu but leaves timeScale at 1.
		Application.LoadLevel("Main_Menu");
		Engine.Step();
		pause = Level.Add<PauseMenu>(Level.Make("Menu Pause"));
		pause.menu = Level.Add<RectTransform>(Level.Make("Menu Panel"));
		Engine.Step();
		pause.StartPause();
		Engine.Step(61);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(pause.newV, pause.menu.anchoredPosition);
	}

	[Fact]
	public void HelpFromTheMenuPagesThroughTheLevelsBalls()
	{
		// Level_9 opens help on page 4, the last page here, so the right arrow is hidden and
		// clicking it leaves the page unchanged.
		UIManager ui = Ready("Level_9");
		helpManager help = ui.help.GetComponent<helpManager>();
		ui.help.SetActive(false);
		// Time is reset first so that closing help can be seen to leave it at 1.
		Time.timeScale = 1;
		ui.PressQuestion();
		Assert.Equal(4, help.currentPage);
		Assert.True(help.areasPC[4].activeSelf);
		Assert.False(help.rightArrow.activeSelf);
		Play.Click(help.rightArrow);
		Assert.Equal(4, help.currentPage);
		Play.Click(help.leftArrow);
		Assert.Equal(3, help.currentPage);
		Assert.True(help.areasPC[3].activeSelf && !help.areasPC[4].activeSelf);
		Assert.True(help.rightArrow.activeSelf);
		help.nextArea();
		Assert.Equal(4, help.currentPage);
		Play.Click(ui.helpClose.gameObject);
		Assert.False(ui.help.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// On Android the iOS help areas are shown instead of the PC ones.
		Engine.platform = RuntimePlatform.Android;
		ui.PressQuestion();
		Assert.True(help.areasIOS[4].activeSelf);
		Assert.False(help.areasPC[4].activeSelf);
	}

	[Fact]
	public void HelpFromThePausePanelResumesTimeWhenClosed()
	{
		UIManager ui = Ready();
		Play.Click(Find("Pause Button"));
		Engine.Step(20);
		Play.Click(Find("Help"));
		Assert.True(ui.help.activeSelf);
		Assert.True(ui.help.GetComponent<helpManager>().areasPC[0].activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Play.Click(ui.helpClose.gameObject);
		Assert.False(ui.help.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// A helpResumePlay button on the popup is a second way to close help; setting time to 0
		// first makes its reset to 1 visible.
		helpResumePlay resume = Level.Button<helpResumePlay>("Help Resume", ui.help.transform, 0.5f, 0.1f);
		resume.helpPopUp = ui.help;
		ui.help.SetActive(true);
		Time.timeScale = 0;
		Play.Click(resume.gameObject);
		Assert.False(ui.help.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LeavingButtonsLoadTheirScenes()
	{
		Ready();
		GameManager first = GameManager.Instance;
		Play.Click(Find("Pause Button"));
		Engine.Step(20);
		// Restart gets a loading dialog to show. A new GameManager instance after the click shows
		// the level was loaded again rather than left in place.
		Find("Restart").GetComponent<RETRY>().LoadingDialog = Level.Hidden("Loading", null);
		Play.Click(Find("Restart"));
		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotSame(first, GameManager.Instance);

		// Each pair is a button name and the scene that button should load.
		foreach (var button in new[] { ("Level Select", "Level_Select"), ("Main Menu", "Main_Menu") })
		{
			Ready();
			Play.Click(Find("Pause Button"));
			Engine.Step(20);
			Play.Click(Find(button.Item1));
			Assert.Equal(button.Item2, Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);
		}

		Ready("Level_4");
		first = GameManager.Instance;
		LoadSameLevel same = Level.Button<LoadSameLevel>("Same", null, 0.2f, 0.2f);
		same.LoadingDialog = Level.Hidden("Loading", null);
		Engine.Step();
		Play.Click(same.gameObject);
		Assert.Equal("Level_4", Application.loadedLevelName);
		Assert.NotSame(first, GameManager.Instance);

		Ready();
		// QUIT only raises the engine's quit-request flag.
		Play.Click(Level.Button<QUIT>("Quit", null, 0.2f, 0.2f).gameObject);
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void LoadLevelReloadsLoadsByNameOrSaysANameIsMissing()
	{
		Ready();
		LoadLevel load = Level.Add<LoadLevel>(Level.Make("Load"));
		// With an empty name, LoadMyLevel logs a message and loads no scene, so the component
		// survives the step.
		load.levelToLoad = string.Empty;
		load.LoadMyLevel();
		Engine.Step();
		Assert.Contains("YOU HAVE TO PUT IN A LEVEL NAME", Engine.log);
		Assert.False(load == null, "no scene was loaded");

		// Reloading sets ReloadingLevel to 1, restores time and reloads the scene, which destroys
		// this component.
		load.reloadThisLevel = true;
		Time.timeScale = 0;
		load.LoadMyLevel();
		Engine.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("ReloadingLevel"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(load == null);

		load = Level.Add<LoadLevel>(Level.Make("Load"));
		load.levelToLoad = "Level_2";
		load.LoadingDialog = Level.Hidden("Loading", null);
		load.LoadMyLevel();
		// The loading dialog appears at once, before the next step carries out the load.
		Assert.True(load.LoadingDialog.activeSelf);
		Engine.Step();
		Assert.Equal("Level_2", Application.loadedLevelName);
	}

	/// <summary>
	/// Builds a fact scene with music, three facts, a text to show one of them and a next button.
	/// An empty forced name sends the next button on to the following level; any other name sends
	/// it to that scene.
	/// </summary>
	static void FactScene(string forced)
	{
		GameObject go = Level.Make("Facts");
		go.AddComponent<AudioSource>();
		FactualMusic music = go.AddComponent<FactualMusic>();
		music.factMusic = Level.Clip("fact music", 30);
		Facts facts = go.AddComponent<Facts>();
		facts.forceNextLevelName = forced;
		facts.factsText = new[] { "Fact one", "Fact two", "Fact three" };
		facts.ourText = Level.MakeText("Fact Text", go.transform);
		facts.nextLevelButton = Level.Add<LoadNextLevelFromFact>(Level.Make("Next Button"));
	}

	[Fact]
	public void NextLevelGoesThroughTheFactScene()
	{
		Ready("Level_2");
		Engine.RegisterScene("Level_2_Fact", () => FactScene(string.Empty));
		GameManager.Instance.LoadNextLevel();
		Engine.Step();
		Assert.Equal("Level_2_Fact", Application.loadedLevelName);
		// Arriving from Level_2 shows the second fact.
		Assert.Equal("Fact two", Find("Fact Text").GetComponent<Text>().text);
		Engine.Step();
		AudioSource music = FactualMusic.Instance.audio;
		Assert.True(music.isPlaying);
		Find("Next Button").GetComponent<LoadNextLevelFromFact>().ButtonAction();
		Engine.Step();
		Assert.Equal("Level_3", Application.loadedLevelName);
		// The fact music outlives the scene change and is gone by 1.5 s into Level_3.
		Assert.False(FactualMusic.Instance == null);
		Play.Seconds(1.5f);
		Assert.True(FactualMusic.Instance == null);

		Engine.RegisterScene("Level_3_Fact", () => FactScene("End_Game"));
		Application.LoadLevel("Level_3_Fact");
		Engine.Step(2);
		Find("Next Button").GetComponent<LoadNextLevelFromFact>().ButtonAction();
		Engine.Step();
		Assert.Equal("End_Game", Application.loadedLevelName);
	}
}
