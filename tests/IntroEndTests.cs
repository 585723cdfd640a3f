/*
 * Drives the intro cutscene by sending its animation events by name, and checks face textures,
 * animations, sounds and the final scene load. Later tests cover the end-game screens, drifting
 * clouds, screen animation queues and GUI resizing. Scenes are built inline through Engine.Start,
 * and each test advances game time with Engine.Step or Play.Seconds before it asserts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The intro cutscene and the end game screens.
public class IntroEndTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Gives an object an Animation holding every named clip, so scripts under test can play those
	/// clips by name.
	/// </summary>
	static Animation Animated(GameObject go, params string[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in clips) animation.AddClip(clip, 1);
		return animation;
	}

	/// <summary>
	/// Builds the Intro scene's cutscene object: the snowman at x 10 with body and face renderers,
	/// both animated characters, a hidden slingshot, a poof prefab, four named sounds and the two
	/// tap sprites. Engine.Step then runs its start.
	/// </summary>
	static IntroCutscene Intro()
	{
		Host.Fresh();
		IntroCutscene intro = null;
		Engine.Start("Intro", () =>
		{
			intro = Level.Add<IntroCutscene>(Level.Make("Cutscene"));
			intro.snowman = Level.Make("Intro Snowman", null, 10, 0);
			Level.Add<MeshRenderer>(Level.Make("Body", intro.snowman.transform));
			intro.snowmanFaceRenderer = Level.Add<MeshRenderer>(Level.Make("Face", intro.snowman.transform));
			intro.sparty = Level.Make("Sparty");
			Animated(intro.sparty, "walk-in_Editable", "walk-in-suprised_Editable", "reaction", "walk-out_Editable");
			intro.sparty2 = Level.Make("Sparty 2");
			Animated(intro.sparty2, "plant_Edited");
			intro.slingShot = Level.Hidden("Slingshot", null).transform;
			intro.particleEffect = Engine.Prefab(Level.Make("Poof")).transform;
			intro.snowmanGrumpySound = Level.Clip("grumpy");
			intro.snowmanLaughSound = Level.Clip("laugh");
			intro.buildSound = Level.Clip("build");
			intro.plantSound = Level.Clip("plant");
			intro.tapRend = Level.Add<SpriteRenderer>(Level.Make("Tap"));
			intro.tapPc = new Sprite("click");
			intro.tapMobile = new Sprite("tap");
		});
		Engine.Step();
		return intro;
	}

	[Fact]
	public void CutsceneEventsPlayTheIntroAndEndOnTheMainMenu()
	{
		IntroCutscene intro = Intro();
		Renderer face = intro.snowmanFaceRenderer;
		Assert.False(face.enabled);
		Assert.Same(intro.tapPc, intro.tapRend.sprite);
		// The events in the order the cutscene fires them; each is delivered with SendMessage and
		// followed by half a second of play.
		string[] timeline = { "spartyWalkIn", "poof", "snowmanAppear", "snowmanGrumpy", "spartyIdle", "snowmanWorried", "spartyReaction",
			"snowmanLaugh", "showSlingShot", "buildSlingshot", "sparty2Plant", "plantSlingShot", "snowmanNormal", "spartyWalkOut" };
		foreach (string animationEvent in timeline)
		{
			intro.gameObject.SendMessage(animationEvent);
			Play.Seconds(0.5f);
			if (animationEvent == "spartyWalkIn") Assert.True(intro.sparty.animation.IsPlaying("walk-in_Editable"));
			if (animationEvent == "sparty2Plant") Assert.True(intro.sparty2.animation.IsPlaying("plant_Edited"));
			// The face picks an expression through its texture offset: grumpy is (-0.5, 0),
			// worried is (-0.5, 0.5) and laughing returns to (0, 0).
			if (animationEvent == "snowmanGrumpy") Assert.Equal(new Vector2(-0.5f, 0), face.materials[0].mainTextureOffset);
			if (animationEvent == "snowmanWorried") Assert.Equal(new Vector2(-0.5f, 0.5f), face.materials[0].mainTextureOffset);
			if (animationEvent == "snowmanLaugh") Assert.Equal(Vector2.zero, face.materials[0].mainTextureOffset);
		}
		Assert.True(face.enabled);
		// The poof appears at the snowman's x 10 and y 0, but at z -10.
		Assert.Equal(new Vector3(10, 0, -10), Find("Poof(Clone)").transform.position);
		Assert.True(intro.slingShot.gameObject.activeSelf);
		// Exactly these four sounds play over the whole timeline, in this order.
		Assert.Equal(new[] { "grumpy", "laugh", "build", "plant" }, Engine.played);
		Assert.True(intro.sparty.animation.IsPlaying("walk-out_Editable"));
		// When walking out, the character faces along the negative z axis.
		Assert.Equal(-1, intro.sparty.transform.forward.z, 3);
		intro.gameObject.SendMessage("endScene");
		Engine.Step();
		Assert.Equal("Main_Menu", Application.loadedLevelName);
	}

	[Fact]
	public void MobilePlayersSeeTheTapSprite()
	{
		Host.Fresh();
		// On a mobile platform the tap prompt shows the mobile sprite instead of the PC sprite
		// checked in the first test.
		Engine.platform = RuntimePlatform.IPhonePlayer;
		IntroCutscene intro = Level.Add<IntroCutscene>(Level.Make("Cutscene"));
		intro.snowman = Level.Make("Intro Snowman");
		intro.tapRend = Level.Add<SpriteRenderer>(Level.Make("Tap"));
		intro.tapMobile = new Sprite("tap");
		Engine.Step();
		Assert.Same(intro.tapMobile, intro.tapRend.sprite);
	}

	[Fact]
	public void FootstepsSoundOnlyInsideAnAudioTrigger()
	{
		Host.Fresh();
		GameObject zone = Level.Make("Footstep Zone", null, 5, 0);
		zone.tag = "AudioTrigger";
		Level.Add<BoxCollider>(zone).isTrigger = true;
		GameObject walker = Level.Make("Walker");
		// The walker's body is kinematic so the test can move it by setting its position while its
		// trigger contacts still register.
		Level.Body(walker, 1, true, 0.5f).isKinematic = true;
		AudioSource audio = Level.Add<AudioSource>(walker);
		audio.enabled = false;
		IntroAudio steps = Level.Add<IntroAudio>(walker);
		steps.footsteps = new[] { Level.Clip("step") };
		Engine.Step();
		// Outside the zone FootStep plays nothing and the audio stays disabled.
		steps.FootStep();
		Assert.Empty(Engine.played);
		walker.transform.position = zone.transform.position;
		Engine.Step();
		Assert.True(audio.enabled);
		steps.FootStep();
		Assert.Equal(new[] { "step" }, Engine.played);
		// Each footstep's pitch falls somewhere in this range.
		Assert.InRange(audio.pitch, 0.85f, 1.25f);
		walker.transform.position = Vector3.right * 10;
		Engine.Step();
		Assert.False(audio.enabled);
	}

	[Fact]
	public void JumpOnEndAudioLoadsItsSceneWhenTheClipEnds()
	{
		Host.Fresh();
		GameObject go = Level.Make("Intro Audio");
		// The clip is 2 s long, so no scene has loaded at 1.9 s and Main_Menu has loaded by 2.1 s.
		Level.Add<AudioSource>(go).clip = Level.Clip("all-in-one intro", 2);
		Level.Add<JumpOnEndAudio>(go).LevelName = "Main_Menu";
		Engine.Step();
		Play.Seconds(1.9f);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		Play.Seconds(0.2f);
		Assert.Equal("Main_Menu", Application.loadedLevelName);
	}

	/// <summary>
	/// Builds four end screens. The MoveToScreen button on screen 0 points at screen 1, and the
	/// raffle button on screen 1 chooses between screen 2 and screen 3.
	/// </summary>
	static EndGameManager EndScreens()
	{
		Host.Fresh();
		EndGameManager end = Level.Add<EndGameManager>(Level.Make("End Game Manager"));
		end.Screens = new GameObject[4];
		for (int i = 0; i < 4; i++) end.Screens[i] = Level.Make("Screen " + i);
		Level.Button<MoveToScreen>("Next Screen", end.Screens[0].transform, 0.5f, 0.2f).NextScreen = 1;
		CheckForRaffle raffle = Level.Button<CheckForRaffle>("Raffle", end.Screens[1].transform, 0.5f, 0.2f);
		raffle.RaffleScreen = 2;
		raffle.AfterRaffleScreen = 3;
		Engine.Step();
		return end;
	}

	[Fact]
	public void EndGameSwitchesScreensAndPicksTheRaffleScreenByDate()
	{
		EndGameManager end = EndScreens();
		Assert.True(end.Screens[0].activeSelf && !end.Screens[1].activeSelf && !end.Screens[3].activeSelf);
		Play.Click(Find("Next Screen"));
		Assert.True(end.Screens[1].activeSelf && !end.Screens[0].activeSelf);
		// The raffle button opens AfterRaffleScreen rather than RaffleScreen.
		Play.Click(Find("Raffle"));
		Assert.True(end.Screens[3].activeSelf, "the raffle closed on 16 January 2012");
		Assert.False(end.Screens[2].activeSelf);
	}

	[Fact]
	public void EndGameNextSwapsTextsAndSpartyClapsThrowsAndIdles()
	{
		Host.Fresh();
		EndGame game = Level.Add<EndGame>(Level.Make("End Game"));
		game.text1 = Level.Make("Text 1");
		game.text2 = Level.Hidden("Text 2", null);
		game.nextButton = Level.Make("Next");
		game.aboutButton = Level.Hidden("About", null);
		game.mainMenuButton = Level.Hidden("Main Menu", null);
		game.anim = Animated(Level.Make("Sparty"), "clap", "idle", "throw", "menuidle");
		// The clap is already playing before ClickNext.
		game.anim.Play("clap");
		Engine.Step();
		game.ClickNext();
		Assert.True(game.text2.activeSelf && !game.text1.activeSelf && !game.nextButton.activeSelf);
		Assert.True(game.aboutButton.activeSelf && game.mainMenuButton.activeSelf);
		// After ClickNext the animation moves from clap to idle at about 2 s, to throw about 2 s
		// later and to menuidle 1 s after that.
		Play.Seconds(2.1f);
		Assert.True(game.anim.IsPlaying("idle") && !game.anim.IsPlaying("clap"));
		Play.Seconds(2);
		Assert.True(game.anim.IsPlaying("throw"));
		Play.Seconds(1);
		Assert.True(game.anim.IsPlaying("menuidle"));
	}

	[Fact]
	public void CloudsDriftAndWrap()
	{
		Host.Fresh();
		Engine.Start("End_Game", () =>
		{
			GameObject cloud = Level.Make("Cloud", null, 89, 30);
			// The cloud starts at x 89, just short of where it wraps.
			cloud.transform.rotation = Quaternion.Euler(0, 180, 0);
			Level.Add<Cloud>(cloud);
		});
		Transform cloudAt = Find("Cloud").transform;
		Play.Seconds(0.4f);
		// Moving 0.8 units in 0.4 s is 2 units per second, so another 0.3 s would carry it to
		// 90.4. The expected -90 shows it has wrapped to the far side while keeping y at 30.
		Assert.Equal(89.8f, cloudAt.position.x, 1);
		Play.Seconds(0.3f);
		Assert.Equal(-90, cloudAt.position.x, 0);
		Assert.Equal(30, cloudAt.position.y, 3);
	}

	[Fact]
	public void ScreenEnabledPlaysItsAnimationQueue()
	{
		Host.Fresh();
		// Screens start hidden, so activating them is what triggers ScreenEnabled.
		GameObject screen = Level.Hidden("Screen", null);
		ScreenEnabled enabled = Level.Add<ScreenEnabled>(screen);
		enabled.Landerel = Level.Make("Landerel");
		Animation animation = Animated(enabled.Landerel, "wave", "jump", "bow");
		enabled.animationToPlay = "wave";
		enabled.animations = new[] { "jump", "bow" };
		GameObject quiet = Level.Hidden("Quiet Screen", null);
		Level.Add<ScreenEnabled>(quiet).Landerel = enabled.Landerel;
		// An empty animation name makes the quiet screen play nothing when it is shown.
		quiet.GetComponent<ScreenEnabled>().animationToPlay = string.Empty;
		Engine.Step();
		quiet.SetActive(true);
		Assert.False(animation.isPlaying);
		screen.SetActive(true);
		Assert.True(animation.IsPlaying("wave"));
		// The queued clips follow the first at roughly one-second intervals, and then playback
		// stops.
		Play.Seconds(1.1f);
		Assert.True(animation.IsPlaying("jump"));
		Play.Seconds(1);
		Assert.True(animation.IsPlaying("bow"));
		Play.Seconds(1);
		Assert.False(animation.isPlaying);
	}

	[Fact]
	public void GuiTextsAndTexturesScaleToTheScreen()
	{
		Host.Fresh();
		// With a 400 by 300 screen every offset, inset and size is halved. The offset (80, 60)
		// becomes (40, 30), inset x -100 becomes -50, height 100 becomes 50, and the smaller font
		// is swapped in.
		Engine.SetScreen(400, 300);
		GUIText text = Level.Add<GUIText>(Level.Make("Caption"));
		text.pixelOffset = new Vector2(80, 60);
		ResizeGUIText resizeText = Level.Add<ResizeGUIText>(text.gameObject);
		resizeText.smallerFont = new Font("small");
		GUITexture picture = Level.Add<GUITexture>(Level.Make("Picture"));
		picture.pixelInset = new Rect(-100, -50, 200, 100);
		Level.Add<ResizeGUITexture>(picture.gameObject);
		Engine.Step();
		Assert.Equal(new Vector2(40, 30), text.pixelOffset);
		Assert.Same(resizeText.smallerFont, text.font);
		Assert.Equal(-50, picture.pixelInset.x);
		Assert.Equal(50, picture.pixelInset.height);
	}
}
