// Stand-in for UnityEngine's Time, Input, Touch, Application, Screen, Resources, Debug and the
// script attributes. The start program sets the input for the next frame and registers the
// prefabs that Resources answers with; nothing here is Unity's own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
		internal static void Reset() { time = 0; deltaTime = 0; realtimeSinceStartup = 0; timeScale = 1f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static readonly HashSet<string> _Buttons = new HashSet<string>();
		static readonly HashSet<KeyCode> _Keys = new HashSet<KeyCode>();
		static bool _MouseDown, _MouseUp, _MouseHeld;
		static Touch[] _Touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static bool simulateMouseWithTouches { get; set; }
		public static Touch[] touches => _Touches;
		public static int touchCount => _Touches.Length;
		public static bool anyKey => _Keys.Count > 0 || _Buttons.Count > 0 || _MouseHeld || _MouseDown || _Touches.Length > 0;
		/// <summary>
		/// An unknown button name just gives false here, while Unity throws an ArgumentException
		/// for a button that is not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string name) => _Buttons.Contains(name);
		public static bool GetKeyDown(KeyCode key) => _Keys.Contains(key);
		/// <summary>
		/// Only button 0 is modelled, so buttons 1 and 2 always read false in these three calls,
		/// whereas Unity reports the right and middle mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && _MouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && _MouseUp;
		public static bool GetMouseButton(int button) => button == 0 && _MouseHeld;

		/// <summary>The start program's side: input for the next frame.</summary>
		public static void PressButton(string name) => _Buttons.Add(name);
		public static void PressKey(KeyCode key) => _Keys.Add(key);
		public static void SetMouse(bool down, bool held, bool up, Vector3 position)
		{
			_MouseDown = down; _MouseHeld = held; _MouseUp = up; mousePosition = position;
		}
		public static void SetTouch(Vector2 position, TouchPhase phase) =>
			_Touches = new[] { new Touch { position = position, phase = phase } };
		internal static void Clear()
		{
			_Buttons.Clear(); _Keys.Clear(); _MouseDown = _MouseUp = _MouseHeld = false; _Touches = new Touch[0];
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft }

	public static class Application
	{
		internal static int _LoadedLevel = -1;
		public static int loadedLevel => _LoadedLevel;
		public static bool isEditor => false;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The folder that the setting HB_DATA_DIR names, or a folder in the user's own.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("HB_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "HeroBouncer");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(int index) => Engine.RequestLevel(index);
		public static float GetStreamProgressForLevel(int index) => 1f;

		public static void Quit()
		{
			foreach (var mb in Engine.Behaviours.ToList())
				if (!mb._Destroyed && mb._Awoken) Engine.Invoke(mb, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> _Builders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> _Loaded = new Dictionary<string, Object>();

		/// <summary>The start program's side: what Resources.Load(path) answers, built on first use
		/// and kept out of the running scene, as Unity keeps its assets.</summary>
		public static void Register(string path, Func<Object> build) => _Builders[path] = build;
		internal static void Clear() { _Builders.Clear(); _Loaded.Clear(); }

		public static Object Load(string path)
		{
			if (_Loaded.TryGetValue(path, out var found) && found != null) return found;
			if (!_Builders.TryGetValue(path, out var build)) return null;
			bool was = Engine.BuildingAsset;
			Engine.BuildingAsset = true;
			try { found = build(); }
			finally { Engine.BuildingAsset = was; }
			return _Loaded[path] = found;
		}
		public static Object Load(string path, Type type)
		{
			var found = Load(path);
			return found != null && (type.IsInstanceOfType(found) || type == typeof(Object)) ? found
				: (found as GameObject)?.GetComponent(type);
		}
		public static Object[] LoadAll(string folder) => LoadAll(folder, typeof(Object));
		public static Object[] LoadAll(string folder, Type type)
		{
			string prefix = folder.TrimEnd('/') + "/";
			return _Builders.Keys.Where(k => k.StartsWith(prefix) && !k.Substring(prefix.Length).Contains('/')).OrderBy(k => k)
				.Select(k => Load(k, type)).Where(o => o != null).ToArray();
		}
		/// <summary>
		/// Frees no asset and starts no work, unlike Unity, which unloads the assets that nothing
		/// references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public class AsyncOperation : YieldInstruction { }

	public static class Debug
	{
		/// <summary>Whether the log goes to the console; the lines are kept for a reader either way.</summary>
		public static bool Echo = true;
		public static readonly List<string> Lines = new List<string>();
		static void Write(string kind, object message)
		{
			string line = kind + message;
			if (Lines.Count > 5000) Lines.RemoveRange(0, 1000);
			Lines.Add(line);
			if (Echo) Console.WriteLine(line);
		}
		internal static void Clear() => Lines.Clear();
		public static void Log(object message) => Write("", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogException(Exception e) { Engine.Errors.Add(e); Write("Exception: ", e); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.All)]
	public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The menu name passed in is dropped in this stub, while Unity keeps it as menuItem.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Only the one-type form exists here, whereas Unity's attribute also has m_Type1 and
		/// m_Type2, with two- and three-type constructors.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}
}
