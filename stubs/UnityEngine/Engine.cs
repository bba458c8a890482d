// The engine's side of the stand-in: the frame loop that the start program drives, the messages
// Unity sends (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded),
// destroying at the end of the frame, and scene loads through the builders registered for them.
// It is not Unity: nothing is drawn, and scenes are built by code that the start program hands in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The fixed length of one frame, in seconds.</summary>
		public static float FrameTime = 0.02f;
		internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> DestroyQueue = new List<Object>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static bool BuildingAsset;
		static int _Loading;
		static readonly List<GameObject> _Pending = new List<GameObject>();
		static readonly Dictionary<int, Action> _Scenes = new Dictionary<int, Action>();
		static int? _PendingLevel;
		/// <summary>Exceptions that the scripts threw; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		public static int FrameCount { get; private set; }

		public static void RegisterScene(int index, Action build) => _Scenes[index] = build;

		/// <summary>Clears every object and registration, as a fresh start of the player would.</summary>
		public static void Reset()
		{
			foreach (var go in SceneObjects) { go._Destroyed = true; foreach (var c in go._Components) c._Destroyed = true; }
			SceneObjects.Clear(); Behaviours.Clear(); DestroyQueue.Clear(); Coroutines.Clear();
			_Pending.Clear(); _Scenes.Clear(); _PendingLevel = null; _Loading = 0; BuildingAsset = false;
			Errors.Clear(); QuitRequested = false; FrameCount = 0;
			Resources.Clear(); Time.Reset(); Input.Clear(); PlayerPrefs.Reload(); Physics.Reset(); Debug.Clear();
			Application._LoadedLevel = -1;
		}

		/// <summary>Builds a scene's objects, then wakes them, as Unity wakes a loaded scene.</summary>
		public static void Load(Action build)
		{
			_Loading++;
			try { build(); }
			finally { _Loading--; }
			if (_Loading == 0)
			{
				var pending = _Pending.ToList();
				_Pending.Clear();
				foreach (var go in pending) Refresh(go);
			}
		}

		/// <summary>Loads scene n at once (the start program's first scene).</summary>
		public static void LoadLevelNow(int index)
		{
			foreach (var go in SceneObjects.ToList())
				if (!go._Destroyed && go.transform.parent == null && !go._KeepOnLoad) DestroyNow(go);
			Application._LoadedLevel = index;
			if (_Scenes.TryGetValue(index, out var build)) Load(build);
			else Debug.LogError("Level " + index + " couldn't be loaded: no builder is registered for it");
			foreach (var mb in Behaviours.ToList())
				if (!mb._Destroyed && mb._Awoken) Invoke(mb, "OnLevelWasLoaded", index, true);
		}
		internal static void RequestLevel(int index) { _PendingLevel = index; }

		/// <summary>Runs one frame of the game (animations run after Update, as Unity's do).</summary>
		public static void Frame()
		{
			FrameCount++;
			// Each frame moves time on by exactly FrameTime, so deltaTime never varies; in Unity
			// it follows the real time the frame took.
			Time.Advance(FrameTime);
			var snapshot = Behaviours.ToArray();
			foreach (var mb in snapshot)
			{
				if (mb._Destroyed || !mb._EnabledCalled || mb._Started) continue;
				mb._Started = true;
				if (Call(mb, "Start", null) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			// FixedUpdate runs exactly once per frame, before Update; Unity runs it as many times
			// as its fixed timestep fits into the frame, which can be none or several.
			foreach (var mb in snapshot) if (Runs(mb)) Call(mb, "FixedUpdate", null);
			Physics.Step(FrameTime * Time.timeScale);
			foreach (var mb in snapshot) if (Runs(mb)) Call(mb, "Update", null);
			foreach (var anim in SceneObjects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g._Components.OfType<Animation>()).ToList())
				if (!anim._Destroyed && anim.enabled) anim.Step(Time.deltaTime);
			WWW.WaitInFlight();
			StepCoroutines(false);
			foreach (var mb in snapshot) if (Runs(mb)) Call(mb, "LateUpdate", null);
			StepCoroutines(true);
			foreach (var obj in DestroyQueue.Where(o => o._DestroyAt <= Time.time + 1e-4f).ToList())
			{
				DestroyQueue.Remove(obj);
				DestroyNow(obj);
			}
			if (_PendingLevel is int level)
			{
				_PendingLevel = null;
				LoadLevelNow(level);
			}
			Input.Clear();
		}

		/// <summary>Runs frames for the given number of seconds.</summary>
		public static void Advance(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += FrameTime) Frame();
		}

		static bool Runs(MonoBehaviour mb) => !mb._Destroyed && mb._Started && mb._EnabledCalled;

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (var c in Coroutines.ToArray())
			{
				if (!Coroutines.Contains(c)) continue;
				if (c.Owner._Destroyed || !c.Owner.gameObject.activeInHierarchy) { Coroutines.Remove(c); continue; }
				if (c.WaitsForEndOfFrame != endOfFrame || !c.Ready) continue;
				c.Step();
				if (c.Done) Coroutines.Remove(c);
			}
		}

		internal static void RefreshActivation(GameObject root)
		{
			if (root._IsAsset) return;
			foreach (var t in root.transform.SelfAndDescendants())
			{
				var go = t.gameObject;
				if (_Loading > 0) { if (!_Pending.Contains(go)) _Pending.Add(go); }
				else if (go._WasActive != go.activeInHierarchy) Refresh(go);
			}
		}

		static void Refresh(GameObject go)
		{
			if (go._Destroyed || go._IsAsset) return;
			go._WasActive = go.activeInHierarchy;
			foreach (var c in go._Components.ToArray())
				if (c is MonoBehaviour mb) RefreshBehaviour(mb);
		}

		static void RefreshBehaviour(MonoBehaviour mb)
		{
			var go = mb.gameObject;
			if (mb._Destroyed || go._IsAsset) return;
			bool active = go.activeInHierarchy;
			if (active && !mb._Awoken) { mb._Awoken = true; Call(mb, "Awake", null); }
			bool on = go.activeInHierarchy && mb.enabled && !mb._Destroyed;
			if (on && !mb._EnabledCalled) { mb._EnabledCalled = true; Call(mb, "OnEnable", null); }
			else if (!on && mb._EnabledCalled)
			{
				mb._EnabledCalled = false;
				Call(mb, "OnDisable", null);
				if (!active) Coroutines.RemoveAll(c => c.Owner == mb);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.gameObject._IsAsset) return;
			Behaviours.Add(mb);
			if (_Loading > 0) { if (!_Pending.Contains(c.gameObject)) _Pending.Add(c.gameObject); }
			else RefreshBehaviour(mb);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || b.gameObject == null || b.gameObject._IsAsset || !mb._Awoken) return;
			if (_Loading > 0) { if (!_Pending.Contains(b.gameObject)) _Pending.Add(b.gameObject); }
			else RefreshBehaviour(mb);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj._Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform._Children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in go._Components.ToList()) DestroyComponent(c);
				go._Destroyed = true;
				go.transform._Parent?._Children.Remove(go.transform);
				SceneObjects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject._Components.Remove(c);
			}
			else obj._Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb._EnabledCalled) { mb._EnabledCalled = false; Call(mb, "OnDisable", null); }
				if (mb._Awoken) Call(mb, "OnDestroy", null);
				Behaviours.Remove(mb);
				Coroutines.RemoveAll(co => co.Owner == mb);
			}
			c._Destroyed = true;
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> _Methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (_Methods.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
			return _Methods[(type, name)] = list.ToArray();
		}

		/// <summary>Calls a message on a behaviour by name; true when it has such a method.</summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			var methods = Methods(mb.GetType(), name);
			if (methods.Length == 0) return false;
			var m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return false;
			var result = Run(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
			if (result is IEnumerator routine && name != "Start") mb.StartCoroutine(routine);
			return true;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg)
		{
			var m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1))
				?? Methods(mb.GetType(), name).FirstOrDefault();
			if (m == null) return null;
			return Run(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
	}
}
