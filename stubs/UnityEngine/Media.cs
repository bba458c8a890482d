// Stand-in for Unity's rendering, animation, sound and immediate-mode GUI types. Nothing is drawn
// or played: each keeps the values set on it (a material's texture, a renderer's enabled flag, an
// AudioSource's clip, volume and isPlaying, an animation's states) so that scripts and a reader of
// the screen see them. A playing animation state runs for its clip's length and sends the clip's
// events to its object, as Unity's animation events do.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture
	{
		public byte[] Data { get; private set; } = new byte[0];
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>Keeps the encoded image; true when it holds a PNG or JPEG header.</summary>
		public bool LoadImage(byte[] data)
		{
			Data = data ?? new byte[0];
			return Data.Length > 3 && (Data[0] == 0x89 && Data[1] == 0x50 || Data[0] == 0xFF && Data[1] == 0xD8);
		}
		public byte[] EncodeToPNG() => Data;
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material(Shader shader) { }
		readonly Dictionary<string, Vector2> _Offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string property, Vector2 offset) { _Offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) => _Offsets.TryGetValue(property, out var offset) ? offset : Vector2.zero;
		public void SetTextureScale(string property, Vector2 scale) { }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material _Material;
		public Material material { get => _Material ??= new Material((Shader)null); set => _Material = value; }
		public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault(); }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public float farClipPlane = 1000f;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled);

		/// <summary>The orthographic mapping: the screen's centre is the camera's position.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * aspect;
			float x = (p.x / Screen.width - 0.5f) * 2f * w, y = (p.y / Screen.height - 0.5f) * 2f * h;
			return transform.position + transform.right * x + transform.up * y + transform.forward * p.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3((Vector3.Dot(d, transform.right) / (2f * w) + 0.5f) * Screen.width,
				(Vector3.Dot(d, transform.up) / (2f * h) + 0.5f) * Screen.height, Vector3.Dot(d, transform.forward));
		}
	}

	public enum WrapMode { Default = 0, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	/// <summary>A message that a clip sends to its object when it plays past the given time.</summary>
	public class AnimationEvent { public string functionName; public float time; }

	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, length = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip;
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _States = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;
		AnimationState State(string name)
		{
			var s = _States.FirstOrDefault(x => x.name == name);
			if (s == null) _States.Add(s = new AnimationState { name = name });
			return s;
		}
		public void AddClip(AnimationClip c, string name) => State(name).clip = c;
		public bool Play() => Play(clip != null ? clip.name : "default");
		public bool Play(string name) { foreach (var s in _States) s.enabled = false; var st = State(name); st.enabled = true; st.time = 0; return true; }
		public void Stop() { foreach (var s in _States) { s.enabled = false; s.time = 0; } }
		public IEnumerator GetEnumerator() => (_States.Count == 0 ? new List<AnimationState> { State(clip != null ? clip.name : "default") } : _States).ToList().GetEnumerator();

		/// <summary>Runs the playing states by dt at their speed, sending the events passed; a clip
		/// that does not loop stops at its end.</summary>
		internal void Step(float dt)
		{
			foreach (var s in _States.Where(x => x.enabled).ToList())
			{
				var c = s.clip ?? (clip != null && clip.name == s.name ? clip : null);
				float length = c?.length ?? s.length, from = s.time;
				s.time += dt * s.speed;
				foreach (var e in c?.events ?? new AnimationEvent[0])
					if (e.time > from && e.time <= s.time || from == 0 && e.time == 0 && s.time > 0)
						gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
				var wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : c != null && c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
				if (s.time >= length && (wrap == WrapMode.Loop || wrap == WrapMode.PingPong)) s.time -= length;
				else if (s.time >= length && wrap != WrapMode.ClampForever) s.enabled = false;
			}
		}
	}

	public class Animator : Behaviour { }

	public struct Keyframe
	{
		public float time, value;
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public WrapMode preWrapMode, postWrapMode;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		/// <summary>Linear between the keys, held at the ends.</summary>
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
				{
					float span = keys[i].time - keys[i - 1].time;
					return span <= 0 ? keys[i].value : keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (t - keys[i - 1].time) / span;
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Pause() { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
	public class AudioListener : Behaviour { }

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
	}
	public class GUIStyleState { public Color textColor; }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft }

	/// <summary>Immediate-mode GUI: nothing is shown, and no button is ever pressed.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) => false;
		public static bool Button(Rect position, string text, GUIStyle style) => false;
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
		public static void EndScrollView() { }
	}
}
