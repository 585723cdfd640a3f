// Unity's part for a level scene: what the Level_N scene and its prefabs hold, built in code with only
// what the scripts look up or are handed. Scenes are engine assets, so this is host code, not game code.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a playable level scene from plain GameObjects. Build first makes two prefabs, the
/// one-shot audio player and the football. It then adds the terrain, the UI canvas with score texts
/// and hidden win, fail, help and pause menus, the GameManager with point popups, and Sparty. Last
/// come the catapult points and shells, a snowman, an ice block, the camera carrying the input and
/// trail scripts, and a path renderer. Every GameObject here is created through Make, and Hidden,
/// Body and Button add the common setup on top. Hinge and SnowmanBase anchor the catapult side and
/// the target side. Play.StartLevel registers Build as the scene and starts it, and the game
/// scripts read the fields filled in here.
/// </summary>
public static class Level
{
	/// <summary>
	/// The catapult's pivot in world units: the start point and first shell sit on it, Sparty
	/// stands 2.5 left at x 12.5, the camera 15 right at x 30, and Play.Throw grabs at Hinge +
	/// (-0.5, -0.5), that is (14.5, 8.5).
	/// </summary>
	public static readonly Vector3 Hinge = new Vector3(15, 9, 0);
	/// <summary>
	/// Centre height of the snowman's base ball: BuildSnowman lowers the root by 1.5 to y 0 and
	/// raises the base 1.5 again, so a base of radius 1.5 spans y 0 to 3 on the terrain's top; the
	/// ice block goes 9 to the right, at x 44.
	/// </summary>
	public static readonly Vector3 SnowmanBase = new Vector3(35, 1.5f, 0);

	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// SetParent with false keeps the new object's local values, so x and y below are local to
		// the parent, or world coordinates when there is none.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }

	public static Text MakeText(string name, Transform parent) { return Add<Text>(Make(name, parent)); }

	public static GameObject Hidden(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		// Deactivated right after creation, so it stays inactive until a script turns it on;
		// Play.Won and Play.Lost read the win and fail menus' activeSelf.
		go.SetActive(false);
		return go;
	}

	// A GUITexture button at a screen fraction, 80 by 40 pixels around it.
	public static T Button<T>(string name, Transform parent, float x, float y) where T : Component
	{
		GameObject go = Make(name, parent);
		// World position is set after parenting, so the parent's placement does not shift it; with
		// the inset centred on the point, Play.ScreenOf turns (0.5, 0.7) on an 800 by 600 screen
		// into 400 + (-40 + 40) and 420 + (-20 + 20), the pixel (400, 420).
		go.transform.position = new Vector3(x, y, 0);
		GUITexture tex = Add<GUITexture>(go);
		tex.texture = new Texture2D(name);
		tex.pixelInset = new Rect(-40, -20, 80, 40);
		return Add<T>(go);
	}

	public static Rigidbody Body(GameObject go, float mass, bool sphere, float size)
	{
		Rigidbody body = Add<Rigidbody>(go);
		body.mass = mass;
		// size is a radius for spheres and an edge length for boxes: the football's 0.6 matches
		// the second shell's y of 0.6, and the 2 by 2 ice block centred at y 1 spans y 0 to 2.
		if (sphere) Add<SphereCollider>(go).radius = size;
		else Add<BoxCollider>(go).size = new Vector3(size, size, size);
		return body;
	}

	public static Transform Popup(int points)
	{
		GameObject go = Engine.Prefab(Make("Points " + points));
		Add<PointsPopup>(go);
		return go.transform;
	}

	public static GameObject AudioOneShotPrefab()
	{
		GameObject go = Make("AudioOneShot");
		// playOnAwake is off, so the source sounds only when a script plays a clip on it.
		Add<AudioSource>(go).playOnAwake = false;
		Add<AudioOneShot>(go);
		return Engine.Prefab("AudioOneShot", go);
	}

	public static Transform FootballPrefab()
	{
		GameObject go = Make("Football");
		go.tag = "ball_football";
		Body(go, 1, true, 0.6f);
		Football football = Add<Football>(go);
		football.launchForceMagnitude = 75;
		football.destroyPrefab = Engine.Prefab(Make("Ball Poof")).transform;
		football.destroySound = Clip("ball poof");
		football.bounceSound = Clip("football bounce", 0.3f);
		// The spin clip sits on a child model and loops, so the Animation here never counts it as
		// ended and time alone never stops it.
		Add<Animation>(Make("Football Model", go.transform)).AddClip("FOOTBALL_SPIN", 1).wrapMode = WrapMode.Loop;
		return Engine.Prefab(go).transform;
	}

	// The level scene as Level_N holds it: camera and input, UI canvas, GameManager, Sparty and the
	// catapult with two football shells, one snowman with a top hat, a breakable piece and the terrain.
	public static void Build()
	{
		GameObject audioOneShot = AudioOneShotPrefab();
		// One football prefab serves both projectile slots at the end of Build.
		Transform football = FootballPrefab();

		GameObject terrain = Make("Terrain", null, 0, -1);
		terrain.tag = "Terrain";
		// The box is 400 wide and 2 high around y -1, so its top face lies at y 0 from x -200 to
		// 200, the ground height the other parts are placed on.
		Add<BoxCollider>(terrain).size = new Vector3(400, 2, 10);

		// Handed the AudioOneShot component of the prefab made above, the same one the ice block
		// gets.
		UIManager ui = BuildCanvas(audioOneShot.GetComponent<AudioOneShot>());

		GameObject manager = Make("GameManager");
		Add<AudioSource>(manager).playOnAwake = false;
		GameManager game = Add<GameManager>(manager);
		game.points_10000 = Popup(10000);
		game.points_7500 = Popup(7500);
		game.points_5000 = Popup(5000);
		game.points_500 = Popup(500);
		game.points_100 = Popup(100);
		game.points_25 = Popup(25);
		game.VictorySound = Clip("victory", 3);
		game.endLoop = Clip("end loop", 8);

		GameObject sparty = Make("Sparty", null, Hinge.x - 2.5f, 0);
		sparty.tag = "Sparty";
		AnimationManager animations = Add<AnimationManager>(sparty);
		animations.endAnimations = new[] { "dance", "pushups", "moonwalk" };
		Animation model = Add<Animation>(Make("Sparty Model", sparty.transform));
		foreach (string clip in new[] { "idle", "down", "leanBack", "arms", "downUP", "sad", "walk-in", "football_throw", "basketball_throw" })
			model.AddClip(clip, 1);
		// The end clips get length 2 and ClampForever, which the Animation here does not count as
		// ending, so they stay on once played; the clips above keep the Default wrap and stop
		// after 1 second.
		foreach (string clip in animations.endAnimations)
			model.AddClip(clip, 2).wrapMode = WrapMode.ClampForever;

		GameObject start = Make("Catapult Start Point", null, Hinge.x, Hinge.y);
		GameObject guide = Hidden("Launch Guide", null);
		GameObject shell1 = Make("Football Shell 1", null, Hinge.x, Hinge.y);
		// The second shell waits at x 11, y 0.6, resting on the ground at the football's radius.
		GameObject shell2 = Make("Football Shell 2", null, Hinge.x - 4, 0.6f);
		Add<ProjectileShell>(shell1);
		Add<ProjectileShell>(shell2);

		BuildSnowman("Snowman", SnowmanBase);

		GameObject piece = Make("Ice Block", null, SnowmanBase.x + 9, 1);
		Body(piece, 2, false, 2);
		PieceBreakApart breaks = Add<PieceBreakApart>(piece);
		breaks.hitSound = Clip("ice break");
		breaks.AudioShot = audioOneShot.GetComponent<AudioOneShot>();

		GameObject zoom = Make("Intro Zoom Position", null, SnowmanBase.x, 5);

		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		// The camera sits at (30, 12, -30), between the hinge at x 15 and the snowman at x 35.
		cam.transform.localPosition = new Vector3(Hinge.x + 15, 12, -30);
		Add<Camera>(cam).orthographicSize = 20;
		Add<AudioListener>(cam);
		ParticleTrail trail = Add<ParticleTrail>(cam);
		trail.lineRenderer = Add<LineRenderer>(Make("Trail", cam.transform));
		trail.particleDot = Engine.Prefab(Make("Particle Dot"));
		InputManager input = Add<InputManager>(cam);
		input.introSound = Clip("intro", 4);
		input.drawSound = Clip("draw");
		input.shootSound = Clip("shoot");
		input.extraBallSFX1 = Clip("extra ball 1");
		input.extraBallSFX2 = Clip("extra ball 2");
		input.extraBallSFX3 = Clip("extra ball 3");
		input.extraBallSFX4 = Clip("extra ball 4");
		input.launchGuide = guide;
		input.introZoomPosition = zoom.transform;
		input.catapultStartPoint = start.transform;
		input.projectileShells = new[] { shell1, shell2 };
		input.projectiles = new[] { football, football };

		GameObject path = Make("Path Renderer");
		Add<PathRenderer>(path).lineRenderer = Add<LineRenderer>(path);
	}

	public static GameObject BuildSnowman(string name, Vector3 at)
	{
		// With SnowmanBase's y of 1.5 the root stands at y 0, so the parts below are placed by
		// their local heights above the ground.
		GameObject snowman = Make(name, null, at.x, at.y - 1.5f);
		SnowmanFaceManager faces = Add<SnowmanFaceManager>(snowman);
		faces.snowmanHitSound = Clip("snowman hit");
		faces.snowmanDeadSound = Clip("snowman dead");
		faces.playerLostSound = Clip("snowman laugh");
		// Each entry is (object name, local height, sphere radius): the base is 1.5 high with
		// radius 1.5, the middle 4 high with radius 1.1.
		foreach (var part in new[] { ("SNOWMAN_BASE", 1.5f, 1.5f), ("SNOWMAN_MID", 4f, 1.1f) })
		{
			GameObject go = Make(part.Item1, snowman.transform, 0, part.Item2);
			go.tag = "Snowman";
			Body(go, 3, true, part.Item3);
			SnowmanExplode explode = Add<SnowmanExplode>(go);
			explode.explosionPrefab = Engine.Prefab(Make("Snow Explosion")).transform;
			explode.explodeSound = Clip("snow explode");
		}
		GameObject head = Make("SNOWMAN_HEAD", snowman.transform, 0, 5.9f);
		head.tag = "Snowman";
		Body(head, 1, true, 0.9f);
		// The head is held to the middle ball by a FixedJoint with a break force of 10; Find
		// succeeds only because the loop above already made SNOWMAN_MID a child of the root.
		FixedJoint joint = Add<FixedJoint>(head);
		joint.breakForce = 10;
		joint.connectedBody = snowman.transform.Find("SNOWMAN_MID").GetComponent<Rigidbody>();
		Head h = Add<Head>(head);
		h.joints = new[] { joint };
		h.hitSound = Clip("head hit");
		faces.snowmanFaceRenderer = Add<MeshRenderer>(Make("Face", head.transform));

		GameObject hat = Make("TOP_HAT", snowman.transform, 0, 7.1f);
		Rigidbody hatBody = Body(hat, 0.5f, false, 1);
		// The hat starts without gravity; the EnableHatGravity on the snowman root, not on the
		// hat, is handed this body.
		hatBody.useGravity = false;
		Add<topHatHit>(hat);
		Add<EnableHatGravity>(snowman).topHatRigidbody = hatBody;
		return snowman;
	}

	static UIManager BuildCanvas(AudioOneShot audioOneShot)
	{
		GameObject canvas = Make("Level UI Canvas");
		UIManager ui = Add<UIManager>(canvas);
		Transform c = canvas.transform;
		ui.screenScoreText = MakeText("Score", c);
		ui.screenHighScoreText = MakeText("High Score", c);
		LevelTitle title = Add<LevelTitle>(canvas);
		title.titleSpotPause = MakeText("Title", c);
		title.levelTitlesText = new List<string>();
		// Twenty-four titles in list order, so index i holds "Title " + (i + 1).
		for (int i = 1; i <= 24; i++) title.levelTitlesText.Add("Title " + i);
		ui.clickSound = Clip("click", 0.2f);
		ui.AudioShot = audioOneShot;

		ui.mask = Hidden("Mask", c);
		ui.winMenu = Hidden("Win Menu", c);
		Transform win = ui.winMenu.transform;
		ui.winHighScoreText = MakeText("Win High Score", win);
		ui.winNewScoreText = MakeText("Win Score", win);
		ui.topHighScoreText = MakeText("Top Score", win);
		ui.rankText = MakeText("Rank", win);
		ui.winShield1 = Hidden("Win Shield 1", win);
		ui.winShield2 = Hidden("Win Shield 2", win);
		ui.winShield3 = Hidden("Win Shield 3", win);
		ui.winNewShield1 = Hidden("Win New Shield 1", win);
		ui.winNewShield2 = Hidden("Win New Shield 2", win);
		ui.winNewShield3 = Hidden("Win New Shield 3", win);
		ui.failMenu = Hidden("Fail Menu", c);
		Transform fail = ui.failMenu.transform;
		ui.failHighScoreText = MakeText("Fail High Score", fail);
		ui.loseShield1 = Hidden("Lose Shield 1", fail);
		ui.loseShield2 = Hidden("Lose Shield 2", fail);
		ui.loseShield3 = Hidden("Lose Shield 3", fail);
		Add<LoadLevel>(Make("Retry", fail)).reloadThisLevel = true;

		// BuildHelp must run before the next line, which takes the close button that BuildHelp
		// stored on the helpManager.
		ui.help = BuildHelp(c);
		ui.helpClose = ui.help.GetComponent<helpManager>().helpClose;

		GameObject pausePanel = Make("Pause Menu", c, 0.5f, 0.5f);
		PauseMenuController controller = Add<PauseMenuController>(pausePanel);
		// The grey renderer is made on the canvas, not under the pause panel, and the help button
		// below also gets it as its fade.
		controller.greyTex = Add<MeshRenderer>(Make("Grey", c));
		resumePlay resume = Button<resumePlay>("Resume", pausePanel.transform, 0.5f, 0.7f);
		resume.menuController = controller;
		RETRY retry = Button<RETRY>("Restart", pausePanel.transform, 0.5f, 0.6f);
		retry.levelToLoad = Application.loadedLevelName;
		LoadLevelSelect select = Button<LoadLevelSelect>("Level Select", pausePanel.transform, 0.5f, 0.5f);
		LoadMainMenu menu = Button<LoadMainMenu>("Main Menu", pausePanel.transform, 0.5f, 0.4f);
		helpPopUp help = Button<helpPopUp>("Help", pausePanel.transform, 0.5f, 0.3f);
		help.a = ui.help;
		help.pauseMenuGUI = pausePanel;
		help.fade = controller.greyTex;
		// The five panel buttons are listed for the controller; the pause button is made outside
		// the panel, near the top right at (0.95, 0.95).
		controller.uiScripts = new MonoBehaviour[] { resume, retry, select, menu, help };
		pauseMenu pause = Button<pauseMenu>("Pause Button", c, 0.95f, 0.95f);
		pause.pauseMenuGUI = pausePanel;
		ui.UItoHide = new[] { pause.gameObject, ui.screenScoreText.gameObject, ui.screenHighScoreText.gameObject };
		return ui;
	}

	static GameObject BuildHelp(Transform canvas)
	{
		GameObject help = Hidden("Help", canvas);
		helpManager pages = Add<helpManager>(help);
		// Nine pages for each platform, indexes 0 to 8, all children of the hidden help object.
		pages.areasPC = new GameObject[9];
		pages.areasIOS = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			pages.areasPC[i] = Make("PC Page " + i, help.transform);
			pages.areasIOS[i] = Make("Mobile Page " + i, help.transform);
		}
		helpScrollButtons left = Button<helpScrollButtons>("Help Left", help.transform, 0.1f, 0.5f);
		left.manager = pages;
		// The left arrow steps by -1 and the right by +1 through the same helpManager.
		left.direction = -1;
		helpScrollButtons right = Button<helpScrollButtons>("Help Right", help.transform, 0.9f, 0.5f);
		right.manager = pages;
		right.direction = 1;
		pages.leftArrow = left.gameObject;
		pages.rightArrow = right.gameObject;
		pages.helpClose = Button<CloseHelpButton>("Close Help", help.transform, 0.9f, 0.9f);
		return help;
	}
}
