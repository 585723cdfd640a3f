// Stand-in for the Unity engine (UnityEngine.dll): the frame loop, scenes, coroutines, time, input,
// screen, application and saved preferences. Not Unity's code; written from what the game's scripts
// call. `Engine` is the host's handle: register scenes and prefabs, set input, step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static bool building;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static string pendingLevel;

		public static float frameTime = 1 / 60f;
		public static int frameCount;
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool quitRequested;
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> played = new List<string>();
		public static readonly List<string> openedUrls = new List<string>();
		public static readonly List<string> externalEvals = new List<string>();

		// Everything back to a fresh start, for a new run in the same process.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			Physics.touching.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			resources.Clear();
			pendingLevel = null;
			frameCount = 0;
			platform = RuntimePlatform.WindowsPlayer;
			reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			quitRequested = false;
			log.Clear();
			played.Clear();
			openedUrls.Clear();
			externalEvals.Clear();
			Time.Reset();
			Input.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			AudioListener.volume = 1;
			Application.level = string.Empty;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// What the scene holds now, for the host to look through.
		public static GameObject[] Scene { get { return objects.ToArray(); } }

		// A prefab: kept out of the scene, only ever cloned. Under a name, it is what Resources.Load returns.
		public static GameObject Prefab(GameObject go) { return Prefab(null, go); }
		public static GameObject Prefab(string name, GameObject go)
		{
			foreach (GameObject part in go.transform.Subtree())
			{
				part.prefab = true;
				objects.Remove(part);
			}
			if (name != null) resources[name] = go;
			return go;
		}

		internal static Object Resource(string name) { return resources.TryGetValue(name, out Object o) ? o : null; }

		// The first scene, as the player starts it: no OnLevelWasLoaded.
		public static void Start(string scene) { Load(scene, false); }
		public static void Start(string scene, Action build)
		{
			RegisterScene(scene, build);
			Load(scene, false);
		}

		static void Load(string scene, bool sendLoaded)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) go.Kill();
			Application.level = scene;
			building = true;
			try
			{
				// A scene with no registered builder loads empty here, after the old objects are
				// already gone; Unity instead logs an error and keeps the current scene when the
				// name is not in the build.
				if (scenes.TryGetValue(scene, out Action build)) build();
				else Debug.Log("Scene " + scene + " has nothing registered: it loads empty");
			}
			finally
			{
				building = false;
			}
			WakeAll();
			// The level index sent with OnLevelWasLoaded is the scene's place in the order of
			// registration here, where Unity sends its build-settings index.
			if (sendLoaded)
				foreach (GameObject go in objects.ToArray())
					if (go.activeInHierarchy) go.SendMessage("OnLevelWasLoaded", scenes.Keys.ToList().IndexOf(scene), SendMessageOptions.DontRequireReceiver);
		}

		internal static void LoadLater(string scene) { pendingLevel = scene; }

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		// Runs frames until the condition holds or the seconds of real frame time run out; says whether it held.
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			for (float t = 0; t < seconds; t += frameTime)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		public static void Step()
		{
			frameCount++;
			Time.Advance(frameTime);
			Input.BeginFrame();
			WakeAll();
			foreach (MonoBehaviour mb in Running())
				if (!mb.started)
				{
					mb.started = true;
					Messages.Invoke(mb, "Start", null);
				}
			// Physics advances once per frame by the scaled frame time, and no FixedUpdate is ever
			// sent, where Unity steps physics and FixedUpdate in fixedDeltaTime steps.
			if (Time.deltaTime > 0) Physics.Step(Time.deltaTime);
			GuiEvents();
			Call("Update");
			RunCoroutines(false);
			Call("LateUpdate");
			foreach (Animation a in Live<Animation>()) a.Advance(Time.deltaTime);
			foreach (AudioSource a in Live<AudioSource>()) a.Advance(frameTime);
			RunCoroutines(true);
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<Object, float> due in pendingDestroy.Where(p => p.Value <= Time.time).ToList())
			{
				pendingDestroy.Remove(due);
				Object.DestroyImmediate(due.Key);
			}
			if (pendingLevel != null)
			{
				string scene = pendingLevel;
				pendingLevel = null;
				Load(scene, true);
			}
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Running() { return Live<MonoBehaviour>().Where(mb => mb.awoken).ToList(); }

		// The components of type T on active objects.
		internal static List<T> Active<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T t) list.Add(t);
			return list;
		}

		internal static List<T> Live<T>() where T : Behaviour { return Active<T>().Where(t => t.enabled).ToList(); }

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Invoke(mb, message, null);
		}

		static void WakeAll()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) Wake(go);
		}

		// Awake (and OnEnable) for the scripts below root whose object is active and that have not woken yet.
		internal static void Wake(GameObject root)
		{
			foreach (GameObject go in root.transform.Subtree()) WakeOne(go);
		}

		static void WakeOne(GameObject go)
		{
			if (go.prefab || go.destroyed || !go.activeInHierarchy) return;
			foreach (AudioSource a in go.components.OfType<AudioSource>())
				if (!a.awoken)
				{
					a.awoken = true;
					if (a.playOnAwake && a.enabled) a.Play();
				}
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
				{
					mb.awoken = true;
					Messages.Invoke(mb, "Awake", null);
					if (mb.enabled && go.activeInHierarchy) Messages.Invoke(mb, "OnEnable", null);
				}
		}

		// Applies an activation change below go and sends OnEnable/OnDisable where it changed what runs.
		internal static void ChangeActivation(GameObject go, Action change)
		{
			Dictionary<GameObject, bool> before = go.transform.Subtree().ToDictionary(g => g, g => g.activeInHierarchy);
			change();
			if (building || go.prefab) return;
			foreach (KeyValuePair<GameObject, bool> pair in before)
			{
				GameObject g = pair.Key;
				bool now = g.activeInHierarchy;
				if (now == pair.Value) continue;
				if (now)
				{
					List<MonoBehaviour> woken = g.components.OfType<MonoBehaviour>().Where(mb => mb.awoken && mb.enabled).ToList();
					WakeOne(g);
					foreach (MonoBehaviour mb in woken) Messages.Invoke(mb, "OnEnable", null);
				}
				else
				{
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Messages.Invoke(mb, "OnDisable", null);
					foreach (Coroutine co in coroutines) if (co.owner.gameObject == g) co.done = true;
				}
			}
		}

		/// <summary>
		/// Of the mouse messages, only OnMouseEnter, OnMouseExit and OnMouseDown reach GUITexture
		/// objects here; Unity also sends OnMouseOver, OnMouseDrag and OnMouseUp.
		/// </summary>
		static void GuiEvents()
		{
			foreach (GUITexture g in Live<GUITexture>())
			{
				Transform t = g.transform;
				Rect r = g.pixelInset;
				float x = t.position.x * Screen.width + r.x, y = t.position.y * Screen.height + r.y;
				Vector3 m = Input.mousePosition;
				bool inside = m.x > x && m.x < x + r.width && m.y > y && m.y < y + r.height;
				if (inside != g.hover)
				{
					g.hover = inside;
					g.gameObject.SendMessage(inside ? "OnMouseEnter" : "OnMouseExit", SendMessageOptions.DontRequireReceiver);
				}
				if (inside && Input.GetMouseButtonDown(0)) g.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				if (!top.MoveNext())
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object wait = top.Current;
				if (wait is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = wait;
				c.readyFrame = frameCount + 1;
				if (wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				bool ready;
				if (c.wait is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (c.wait is WaitForSeconds) ready = frameCount >= c.readyFrame && Time.time >= c.resumeAt;
				else if (c.wait is WWW www) ready = www.Finish();
				else if (c.wait is Coroutine other) ready = other.done;
				else ready = frameCount >= c.readyFrame;
				if (ready) Resume(c);
			}
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void MouseAt(float x, float y) { Input.mouse = new Vector3(x, y, 0); }
		public static void MouseHeld(bool held) { Input.held[0] = held; }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void SetButton(string button, bool held) { Input.buttons[button] = held; }
		public static void SetKey(KeyCode key, bool held) { if (held) Input.keys.Add(key); else Input.keys.Remove(key); }

		static string prefsFile = Environment.GetEnvironmentVariable("GRUMPY_PREFS") ?? Path.Combine(Path.GetTempPath(), "grumpysnowmen.prefs");
		public static string PrefsFile
		{
			get { return prefsFile; }
			set
			{
				prefsFile = value;
				PlayerPrefs.values = null;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float frame)
		{
			unscaledDeltaTime = frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
			// realtimeSinceStartup grows by the fixed frame time of each step, not by the wall
			// clock as in Unity, so every run sees the same times.
			realtimeSinceStartup += frame;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
			timeScale = 1;
		}
	}

	public enum KeyCode { Space }

	public static class Input
	{
		internal static Vector3 mouse, lastMouse;
		internal static bool[] held = new bool[3], wasHeld = new bool[3];
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static Vector3 frameMouseDelta;

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return held[button] && !wasHeld[button]; }
		public static bool GetMouseButtonUp(int button) { return !held[button] && wasHeld[button]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetButton(string button) { return buttons.TryGetValue(button, out bool b) && b; }

		// "Mouse X"/"Mouse Y" follow the mouse's move since the last frame; other axes are set by the host.
		public static float GetAxis(string axis)
		{
			if (axes.TryGetValue(axis, out float v)) return v;
			if (axis == "Mouse X") return frameMouseDelta.x * 0.1f;
			if (axis == "Mouse Y") return frameMouseDelta.y * 0.1f;
			return 0;
		}

		internal static void BeginFrame() { frameMouseDelta = mouse - lastMouse; }

		internal static void EndFrame()
		{
			Array.Copy(held, wasHeld, held.Length);
			lastKeys = new HashSet<KeyCode>(keys);
			lastMouse = mouse;
		}

		internal static void Reset()
		{
			mouse = lastMouse = Vector3.zero;
			held = new bool[3];
			wasHeld = new bool[3];
			axes.Clear();
			buttons.Clear();
			keys.Clear();
			lastKeys.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static string level = string.Empty;
		public static string loadedLevelName { get { return level; } }
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return Engine.reachability; } }

		// Loads at the end of the frame, as Unity does.
		public static void LoadLevel(string name) { Engine.LoadLater(name); }
		/// <summary>
		/// Quit, OpenURL and ExternalEval only record the request for the host to read, where Unity
		/// closes the player, opens the link or runs the script in the page.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }
		public static void OpenURL(string url) { Engine.openedUrls.Add(url); }
		public static void ExternalEval(string script) { Engine.externalEvals.Add(script); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Resource(path); }
	}

	// Kept in a file (Engine.PrefsFile), so a later run sees what an earlier one saved.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(Engine.PrefsFile))
						foreach (string line in File.ReadAllLines(Engine.PrefsFile))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		static void Write()
		{
			File.WriteAllLines(Engine.PrefsFile, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		/// <summary>
		/// Every set rewrites the whole file at once, where Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Write();
		}
		public static void DeleteAll()
		{
			Values.Clear();
			Write();
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// An orthographic camera: the ray starts on the near plane under the screen point and looks ahead.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 offset = transform.right * ((position.x - Screen.width / 2f) * unit) + transform.up * ((position.y - Screen.height / 2f) * unit);
			return new Ray(transform.position + offset, transform.forward);
		}

		// Where a world point shows on the screen: the host's way to aim the mouse at a thing.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 d = position - transform.position;
			// The z of the result is always 0, where Unity gives the point's distance in front of
			// the camera.
			return new Vector3(Vector3.Dot(d, transform.right) / unit + Screen.width / 2f, Vector3.Dot(d, transform.up) / unit + Screen.height / 2f, 0);
		}
	}
}
