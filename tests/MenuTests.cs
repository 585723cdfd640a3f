/*
 * Drives menu components through clicks, mouse moves and direct button calls, then reads back
 * scene names, PlayerPrefs, AudioListener.volume, played clip names and analytics hits. MainMenu
 * registers scene builders with Engine so later loads recreate their objects. SavedScores and
 * AssertReset give both reset tests the same stored data and the same expected result.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu, sound on and off, and resetting the high scores.
public class MenuTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Each menu scene calls this, so a load adds a second MenuMusic; the test below expects the
	/// first one to stay MenuMusic.Instance and keep playing.
	/// </summary>
	static MenuMusic Music()
	{
		GameObject go = Level.Make("Menu Music");
		go.AddComponent<AudioSource>();
		MenuMusic music = go.AddComponent<MenuMusic>();
		music.menuMusic = Level.Clip("menu music", 60);
		return music;
	}

	static void MainMenu()
	{
		Host.Fresh();
		// Main_Menu is registered as a builder so Application.LoadLevel can recreate it later; its
		// Start button points at Level_Select and at a hidden Loading object.
		Engine.Start("Main_Menu", () =>
		{
			Music();
			startGame start = Level.Button<startGame>("Start", null, 0.5f, 0.5f);
			start.selectLevelScene = "Level_Select";
			start.LoadingDialog = Level.Hidden("Loading", null);
		});
		Engine.RegisterScene("Level_Select", () => Music());
		Engine.Step();
	}

	[Fact]
	public void StartGoesToTheLevelSelectAndTheMusicLivesOnUntilALevel()
	{
		MainMenu();
		AudioSource music = Find("Menu Music").audio;
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal(0.8f, music.volume);
		GameObject loading = Find("Start").GetComponent<startGame>().LoadingDialog;
		Play.Click(Find("Start"));
		// The == null check relies on Unity's overloaded equality, which treats a destroyed object
		// as null; the click must destroy the Loading dialog and load Level_Select at once.
		Assert.True(loading == null);
		Assert.Equal("Level_Select", Application.loadedLevelName);
		Play.Seconds(1);
		// Level_Select built its own Menu Music, yet the original AudioSource must still be the
		// instance, at 0.8 volume.
		Assert.Same(music, MenuMusic.Instance.audio);
		Assert.Equal(0.8f, music.volume);
		Assert.True(music.isPlaying);
		Application.LoadLevel("Main_Menu");
		Engine.Step();
		Play.Seconds(1.5f);
		Assert.Same(music, MenuMusic.Instance.audio);
		Assert.True(music.isPlaying && music.volume == 0.8f, "the menu keeps its music");
		// Assert.Single on the played list requires the clip to have started only once across all
		// three scenes, so neither rebuilt Menu Music restarted it.
		Assert.Single(Engine.played, "menu music");
		Application.LoadLevel("Level_1");
		Engine.Step();
		Play.Seconds(0.5f);
		// In a level the music fades: below half volume after 0.5 seconds and destroyed a second
		// later.
		Assert.True(music.volume < 0.5f);
		Play.Seconds(1);
		Assert.True(music == null);
	}

	[Fact]
	public void PopupMenuHidesQuitOffDesktopsAndAsksAboutStatistics()
	{
		Host.Fresh();
		Engine.platform = RuntimePlatform.Android;
		NewPopupMenu menu = Level.Add<NewPopupMenu>(Level.Make("Popup"));
		menu.quitButton = Level.Make("Quit");
		menu.statsObj = Level.Hidden("Statistics", null);
		Engine.Step();
		Assert.False(menu.quitButton.activeSelf);
		menu.PressStatistics();
		Assert.True(menu.statsObj.activeSelf);
		menu.PressNo();
		Assert.False(menu.statsObj.activeSelf);
		LoseLevel1();
		Assert.Empty(Analytics.gua.sentHits);

		Engine.platform = RuntimePlatform.OSXPlayer;
		NewPopupMenu desktop = Level.Add<NewPopupMenu>(Level.Make("Popup"));
		desktop.quitButton = Level.Make("Quit");
		desktop.statsObj = Level.Hidden("Statistics", null);
		Engine.Step();
		Assert.True(desktop.quitButton.activeSelf);
		// ButtonAction on a QuitApplication added to the visible button must set
		// Engine.quitRequested.
		Level.Add<QuitApplication>(desktop.quitButton).ButtonAction();
		Assert.True(Engine.quitRequested);
		desktop.PressYes();
		LoseLevel1();
		Assert.Equal(new[] { "Level Lost|Level_1||-1" }, Analytics.gua.sentHits);
	}

	static void LoseLevel1()
	{
		PlayerPrefs.SetInt("help_football", 1);
		Play.StartLevel("Level_1");
		// The loss is forced through GameEnded instead of spending shells; 4.5 seconds give the
		// level time to finish and send its hit when statistics are on.
		GameManager.Instance.GameEnded = true;
		Play.Seconds(4.5f);
	}

	[Fact]
	public void SlideOutMenuOpensAndClosesItsButtons()
	{
		Host.Fresh();
		Engine.platform = RuntimePlatform.IPhonePlayer;
		PopupMenuController menu = Level.Button<PopupMenuController>("Menu", null, 0.1f, 0.1f);
		menu.subTransform = Level.Make("Sub Menu", menu.transform).transform;
		GUITexture button = Level.Button<GUITexture>("Credits", menu.subTransform, 0.1f, 0.3f);
		menu.buttontextures = new[] { button };
		menu.uiScripts = new MonoBehaviour[] { Level.Add<loadCredits>(button.gameObject) };
		menu.backTex = Level.Add<GUITexture>(Level.Make("Back"));
		menu.quitButton = Level.Make("Quit");
		menu.retractTex = new Texture2D("retract");
		// Thirty frames after setup and after each click let the slide finish before positions and
		// textures are read.
		Engine.Step(30);
		Assert.False(menu.quitButton.activeSelf);
		Assert.Equal(210, menu.backTex.pixelInset.height);
		Assert.False(button.enabled);
		// Closed state: quit hidden on iPhone, backTex 210 high, the Credits button disabled and
		// the sub menu 0.3 below its parent.
		Assert.Equal(new Vector3(0, -0.3f, 0), menu.subTransform.localPosition);
		Play.Click(menu.gameObject);
		Engine.Step(30);
		// Open state: the button and its paired uiScripts entry are enabled, the sub menu sits at
		// its parent's origin and the toggle shows retractTex.
		Assert.True(button.enabled && menu.uiScripts[0].enabled);
		Assert.Equal(Vector3.zero, menu.subTransform.localPosition);
		Assert.Equal("retract", menu.guiTexture.texture.name);
		Play.Click(menu.gameObject);
		Engine.Step(30);
		Assert.False(button.enabled || menu.uiScripts[0].enabled);
		Assert.Equal("Menu", menu.guiTexture.texture.name);
	}

	[Fact]
	public void WebPageOpensWithTheDidOrThroughTheWebPlayer()
	{
		Host.Fresh();
		PlayerPrefs.SetString("did", "42");
		EndGameManager end = Level.Add<EndGameManager>(Level.Make("End Game"));
		end.Screens = new[] { Level.Make("Screen 0"), Level.Make("Screen 1") };
		OpenWebPage page = Level.Add<OpenWebPage>(Level.Make("Web"));
		page.URL = "http://grumpy.example/it's";
		Engine.Step();
		page.ButtonAction();
		Assert.Equal(new[] { "http://grumpy.example/it's" }, Engine.openedUrls);
		page.includeID = true;
		page.NextScreen = 1;
		Engine.platform = RuntimePlatform.WindowsWebPlayer;
		page.ButtonAction();
		// On WindowsWebPlayer with includeID set, the URL goes through ExternalEval: the stored
		// did 42 is appended as ?did=42, and the apostrophe is escaped with a backslash so it
		// stays inside the single-quoted string. NextScreen 1 also switches the EndGameManager to
		// Screen 1.
		Assert.Equal(new[] { "window.open('http://grumpy.example/it\\'s?did=42','_blank')" }, Engine.externalEvals);
		Assert.True(end.Screens[1].activeSelf);
		Assert.False(end.Screens[0].activeSelf);
	}

	[Fact]
	public void HoverTextSwapsItsTextureAndCreditsLoadTheirScene()
	{
		Host.Fresh();
		hover_text hover = Level.Button<hover_text>("Credits", null, 0.5f, 0.5f);
		hover.normalTex = (Texture2D)hover.guiTexture.texture;
		hover.hoverTex = new Texture2D("hover");
		hover.levelToLoad = "Credits";
		Engine.Step();
		// The mouse is placed on the button's screen position, and one frame later hoverTex must
		// show; moving to 0,0 brings normalTex back.
		Vector3 on = Play.ScreenOf(hover.gameObject);
		Play.MouseAtScreen(on.x, on.y);
		Engine.Step();
		Assert.Same(hover.hoverTex, hover.guiTexture.texture);
		Play.MouseAtScreen(0, 0);
		Engine.Step();
		Assert.Same(hover.normalTex, hover.guiTexture.texture);
		Play.Click(hover.gameObject);
		Assert.Equal("Credits", Application.loadedLevelName);

		// The loadCredits button is added after the scene change and then clicked by name to
		// return to Main_Menu.
		Level.Button<loadCredits>("Back", null, 0.5f, 0.5f).levelToLoad = "Main_Menu";
		Engine.Step();
		Play.Click(Find("Back"));
		Assert.Equal("Main_Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PlatformImageShowsThePlayersSprite()
	{
		Host.Fresh();
		Engine.platform = RuntimePlatform.Android;
		PlatformImage image = Level.Add<PlatformImage>(Level.Make("Image"));
		image.PCSprite = new Sprite("pc");
		image.iOSSprite = new Sprite("ios");
		SpriteRenderer sprite = Level.Add<SpriteRenderer>(image.gameObject);
		Engine.Step();
		Assert.Same(image.iOSSprite, sprite.sprite);
	}

	[Fact]
	public void MuteButtonsToggleTheVolume()
	{
		Host.Fresh();
		MuteController mute = Level.Button<MuteController>("Mute", null, 0.5f, 0.5f);
		mute.volumeOnTexture = mute.volumeOnTextureClick = new Texture2D("on");
		mute.muteTexture = mute.muteTextureClick = new Texture2D("muted");
		Engine.Step();
		Play.Click(mute.gameObject);
		Assert.Equal(0f, AudioListener.volume);
		// Each click flips AudioListener.volume between 0 and 1 and swaps the texture to match.
		Assert.Same(mute.muteTexture, mute.guiTexture.texture);
		Play.Click(mute.gameObject);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Same(mute.volumeOnTexture, mute.guiTexture.texture);

		muteSoundActive off = Level.Button<muteSoundActive>("Sound On", null, 0.2f, 0.2f);
		muteSound on = Level.Button<muteSound>("Sound Off", null, 0.2f, 0.2f);
		// Both buttons share one pair: muteGUI is the Sound Off object and muteGUI2 the Sound On
		// one, and only Sound On starts active.
		off.muteGUI = on.muteGUI = on.gameObject;
		off.muteGUI2 = on.muteGUI2 = off.gameObject;
		on.gameObject.SetActive(false);
		Engine.Step();
		Play.Click(off.gameObject);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(on.gameObject.activeSelf && !off.gameObject.activeSelf);
		Play.Click(on.gameObject);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(off.gameObject.activeSelf && !on.gameObject.activeSelf);
	}

	[Fact]
	public void VolumeButtonSwapsItsSpriteAndComesBackAfterAFrame()
	{
		Host.Fresh();
		AudioListener.volume = 0;
		VolumeButton volume = Level.Add<VolumeButton>(Level.Make("Volume"));
		volume.img = Level.Add<Image>(volume.gameObject);
		volume.but = Level.Add<Button>(volume.gameObject);
		volume.onSprite = new Sprite("on");
		volume.offSprite = new Sprite("off");
		Engine.Step();
		// With AudioListener.volume at 0 before the first frame, the button starts muted and shows
		// offSprite.
		Assert.True(volume.muted);
		Assert.Same(volume.offSprite, volume.img.sprite);
		volume.PressVolume();
		Assert.Equal(1f, AudioListener.volume);
		Assert.Same(volume.onSprite, volume.img.sprite);
		// A press leaves the Button non-interactable for the rest of that frame; one Engine.Step
		// makes it usable again.
		Assert.False(volume.but.interactable);
		Engine.Step();
		Assert.True(volume.but.interactable);
		volume.PressVolume();
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(volume.muted);
	}

	[Fact]
	public void ClickSoundOutlivesALoadAndGoesAfterItsClip()
	{
		Host.Fresh();
		buttonClick click = Level.Add<buttonClick>(Level.Make("Button"));
		click.clickSound = Level.Clip("click", 0.5f);
		click.AudioShot = Level.AudioOneShotPrefab().GetComponent<AudioOneShot>();
		Engine.Step();
		click.ClickSFX();
		AudioOneShot shot = Find("AudioOneShot(Clone)").GetComponent<AudioOneShot>();
		Assert.True(shot.audio.isPlaying);
		Assert.InRange(shot.audio.pitch, 0.8f, 1.4f);
		Application.LoadLevel("Level_Select");
		Engine.Step();
		// The AudioOneShot clone survives the Level_Select load and is gone within 0.6 seconds,
		// with the click played exactly once.
		Assert.False(shot == null);
		Play.Seconds(0.6f);
		Assert.True(shot == null);
		Assert.Equal(new[] { "click" }, Engine.played);
	}

	/// <summary>
	/// Stores a did, a Level_1 high score and LastPlayed; AssertReset expects a reset to keep only
	/// the did and to move to Level_Select.
	/// </summary>
	static void SavedScores()
	{
		Host.Fresh();
		PlayerPrefs.SetString("did", "7");
		PlayerPrefs.SetInt("Level_1", 20000);
		PlayerPrefs.SetInt("LastPlayed", 1);
	}

	static void AssertReset()
	{
		Engine.Step();
		Assert.Equal("Level_Select", Application.loadedLevelName);
		Assert.Equal("7", PlayerPrefs.GetString("did"));
		Assert.False(PlayerPrefs.HasKey("Level_1") || PlayerPrefs.HasKey("LastPlayed"));
	}

	[Fact]
	public void ResetDialogKeepsOnlyTheDid()
	{
		SavedScores();
		ResetHighScoresManager reset = Level.Add<ResetHighScoresManager>(Level.Hidden("Reset Dialog", null));
		reset.PressReset();
		Assert.True(reset.gameObject.activeSelf);
		reset.PressNo();
		Assert.False(reset.gameObject.activeSelf);
		Assert.True(PlayerPrefs.HasKey("Level_1"));
		reset.PressYes();
		AssertReset();
	}

	[Fact]
	public void OlderResetButtonsOpenCancelAndReset()
	{
		SavedScores();
		GameObject dialog = Level.Hidden("Old Reset Dialog", null);
		ResetHighScoreDialog open = Level.Button<ResetHighScoreDialog>("Reset", null, 0.5f, 0.1f);
		open.dialog = dialog;
		Level.Button<ResetHighScoresNo>("No", dialog.transform, 0.3f, 0.5f);
		Level.Button<ResetHighScores>("Yes", dialog.transform, 0.7f, 0.5f);
		Engine.Step();

		// A press that starts on Reset but is released at 0,0 must not open the dialog; only a
		// full click on the button does.
		Vector3 on = Play.ScreenOf(open.gameObject);
		Play.MouseAtScreen(on.x, on.y);
		Engine.MouseHeld(true);
		Engine.Step();
		Play.MouseAtScreen(0, 0);
		Engine.MouseHeld(false);
		Engine.Step();
		Assert.False(dialog.activeSelf);

		Play.Click(open.gameObject);
		Assert.True(dialog.activeSelf);
		Play.Click(Find("No"));
		Assert.False(dialog.activeSelf);
		Assert.True(PlayerPrefs.HasKey("Level_1"));
		Play.Click(open.gameObject);
		Play.Click(Find("Yes"));
		AssertReset();
	}
}
