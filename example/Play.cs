// The player's side of the host: the mouse moves and presses as a player's would, frames run, and what
// the scripts put on screen is read back. Used by the example and by the tests.
using System;
using System.Net;
using System.Net.Http;
using UnityEngine;

public static class Play
{
	public static void UseServer(ScoreServer server)
	{
		HttpClient.DefaultProxy = server == null ? new WebProxy("http://127.0.0.1:9/") : new WebProxy(server.Url);
	}

	public static void StartLevel(string name)
	{
		Engine.RegisterScene(name, Level.Build);
		Engine.Start(name);
		Engine.Step();
	}

	public static UIManager Ui { get { return GameObject.Find("Level UI Canvas").GetComponent<UIManager>(); } }
	public static bool Won { get { return Ui.winMenu.activeSelf; } }
	public static bool Lost { get { return Ui.failMenu.activeSelf; } }

	public static void Seconds(float seconds) { Engine.Step((int)(seconds / Engine.frameTime)); }

	public static void MouseAtScreen(float x, float y) { Engine.MouseAt(x, y); }

	// A GUITexture button's middle on the screen.
	public static Vector3 ScreenOf(GameObject button)
	{
		Vector3 p = button.transform.position;
		Rect r = button.GetComponent<GUITexture>().pixelInset;
		return new Vector3(p.x * Screen.width + r.x + r.width / 2, p.y * Screen.height + r.y + r.height / 2, 0);
	}

	public static void Click(GameObject button)
	{
		Vector3 p = ScreenOf(button);
		Click(p.x, p.y);
	}

	public static void Click(float x, float y)
	{
		Engine.MouseAt(x, y);
		Engine.MouseHeld(true);
		Engine.Step();
		Engine.MouseHeld(false);
		Engine.Step();
	}

	public static void MouseToWorld(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Engine.MouseAt(p.x, p.y);
	}

	// Press on the catapult, hold, drag back to the pull point and let go; the camera moves meanwhile,
	// so the mouse is aimed anew each frame.
	public static void Throw(Vector3 pull)
	{
		Vector3 grab = Level.Hinge + new Vector3(-0.5f, -0.5f, 0);
		MouseToWorld(grab);
		Engine.MouseHeld(true);
		for (int i = 0; i < 30; i++)
		{
			MouseToWorld(grab);
			Engine.Step();
		}
		for (int i = 1; i <= 30; i++)
		{
			MouseToWorld(Vector3.Lerp(grab, pull, i / 30f));
			Engine.Step();
		}
		Engine.MouseHeld(false);
		Engine.Step();
	}

	// Throws at the pull point until the level ends, then waits for the win or fail menu.
	public static void PlayOut(Vector3 pull)
	{
		while (!GameManager.Instance.GameEnded && !GameManager.Instance.InputManager.InputManagerGameOver)
		{
			Throw(pull);
			Engine.RunUntil(() => GameManager.Instance.GameEnded, 14);
		}
		Engine.RunUntil(() => Won || Lost, 60);
	}

	public static void CloseHelpIfShown()
	{
		if (Ui.help.activeSelf) Click(Ui.helpClose.gameObject);
	}

	public static int Shown(params GameObject[] shields) { return Array.FindAll(shields, s => s.activeSelf).Length; }
}
