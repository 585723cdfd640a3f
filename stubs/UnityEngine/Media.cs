// Stand-in for the Unity engine (UnityEngine.dll): animation, audio, rendering values, the GUI layer's
// textures and texts, and WWW. Not Unity's code; written from what the game's scripts call. Nothing is
// drawn and no sound device is used: values are kept and what was played is recorded (Engine.played).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationState
	{
		public float length;
		public float time;
		public float speed = 1;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}

		internal bool Ends { get { return wrapMode == WrapMode.Default || wrapMode == WrapMode.Once; } }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal List<string> queue = new List<string>();

		// The host's side: a clip of this length, as the imported model would have it.
		public AnimationState AddClip(string name, float length)
		{
			return states[name] = new AnimationState { length = length };
		}

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return states.Count > 0 && Play(states.Keys.First()); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState other in states.Values)
				if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) Stop(other);
			if (!s.enabled) s.time = s.speed < 0 ? s.length : 0;
			s.enabled = true;
			return true;
		}

		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// The fade length is ignored and the clip starts at once, stopping others on its layer;
		/// Unity blends the weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public AnimationState CrossFadeQueued(string name) { queue.Add(name); return this[name]; }
		public AnimationState PlayQueued(string name) { queue.Add(name); return this[name]; }

		public void Blend(string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			// Blend here only switches the state on at once; Unity fades its weight toward 1 over
			// 0.3 seconds by default.
			s.enabled = true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) Stop(s);
			queue.Clear();
		}

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0;
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.enabled).ToList())
			{
				s.time += dt * s.speed;
				if (s.Ends && (s.speed >= 0 ? s.time >= s.length : s.time <= 0)) Stop(s);
				else if (s.time < 0) s.time = s.wrapMode == WrapMode.Loop ? s.time + s.length : 0;
			}
			if (queue.Count > 0 && !states.Values.Any(s => s.enabled && s.Ends))
			{
				string next = queue[0];
				queue.RemoveAt(0);
				Play(next, PlayMode.StopAll);
			}
		}

		internal override void AfterClone()
		{
			states = states.ToDictionary(p => p.Key, p => p.Value.Copy());
			queue = new List<string>(queue);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1;
		public float pitch = 1;
		internal bool playing;
		internal float playTime;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			playTime = 0;
			Engine.played.Add(clip.name);
		}

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			// volumeScale is ignored and only the clip's name is recorded; Unity scales the
			// one-shot's volume by it.
			if (oneShot != null) Engine.played.Add(oneShot.name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length);
		}

		internal void Advance(float dt)
		{
			if (!playing) return;
			playTime += dt * Mathf.Abs(pitch);
			if (playTime >= clip.length)
			{
				if (loop) playTime -= clip.length;
				else playing = false;
			}
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}
	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Behaviour
	{
		public Material[] materials = { new Material() };
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	// The old GUI layer: placed by transform.position in screen fractions plus pixelInset in pixels.
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		internal bool hover;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Vector2 pixelOffset;
		public Font font;
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A real HTTP POST of the form; the machine's HTTP proxy setting decides where it goes.
	public class WWW
	{
		readonly Task<KeyValuePair<string, string>> request;

		public WWW(string url, WWWForm form)
		{
			request = Task.Run(async () =>
			{
				try
				{
					using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
					{
						HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
						string body = await response.Content.ReadAsStringAsync();
						return new KeyValuePair<string, string>(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
					}
				}
				catch (Exception e)
				{
					return new KeyValuePair<string, string>(string.Empty, e.Message);
				}
			});
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return isDone ? request.Result.Key : string.Empty; } }
		public string error { get { return isDone ? request.Result.Value : null; } }

		// A coroutine that waits on this request resumes once it has its answer.
		internal bool Finish() { return request.Wait(TimeSpan.FromSeconds(15)); }
	}
}
