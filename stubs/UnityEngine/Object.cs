// Stand-in for UnityEngine.Object, GameObject and Component: object trees, components, messages,
// Unity's rule that a destroyed object compares equal to null, Destroy at the end of the frame,
// FindObjectOfType and Instantiate as a deep copy. Written for the game's scripts; no Unity code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int _NextId;
		readonly int _Id = ++_NextId;
		string _Name;
		internal bool _Destroyed;
		internal float _DestroyAt = -1f;

		public virtual string name { get => _Name ?? ""; set => _Name = value; }
		public int GetInstanceID() => _Id;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null, bNull = b is null;
			if (aNull && bNull) return true;
			if (bNull) return a._Destroyed;
			if (aNull) return b._Destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object other ? this == other : o is null && _Destroyed;
		public override int GetHashCode() => _Id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj is null || obj._Destroyed) return;
			obj._DestroyAt = Time.time + t;
			Engine.DestroyQueue.Add(obj);
		}
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject._KeepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.SceneObjects.ToArray())
			{
				if (go._Destroyed || !go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (var c in go._Components)
					if (type.IsInstanceOfType(c) && !c._Destroyed) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _Components = new List<Component>();
		internal bool _ActiveSelf = true;
		internal bool _WasActive;
		internal bool _KeepOnLoad;
		internal bool _IsAsset;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_IsAsset = Engine.BuildingAsset;
			var t = new Transform();
			t._GameObject = this;
			_Components.Add(t);
			if (!_IsAsset) Engine.SceneObjects.Add(this);
			Engine.RefreshActivation(this);
			foreach (var c in components) AddComponent(c);
		}

		public Transform transform => (Transform)_Components[0];
		public GameObject gameObject => this;
		public bool activeSelf => _ActiveSelf;
		public bool activeInHierarchy => _ActiveSelf && !_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>Unity 4's shortcut: reads activeInHierarchy, sets activeSelf.</summary>
		public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (_ActiveSelf == value) return;
			_ActiveSelf = value;
			Engine.RefreshActivation(this);
		}
		public void SetActiveRecursively(bool value)
		{
			foreach (var t in transform.SelfAndDescendants()) t.gameObject._ActiveSelf = value;
			Engine.RefreshActivation(this);
		}

		public Component AddComponent(Type type)
		{
			// This stub adds only the first type named by each RequireComponent. Unity's attribute
			// can name up to three types and adds every one of them that is missing.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c._GameObject = this;
			_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => _Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._Destroyed);
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public Component GetComponent(string type) => _Components.FirstOrDefault(c => c.GetType().Name == type && !c._Destroyed);
		public Component[] GetComponents(Type type) => _Components.Where(c => type.IsInstanceOfType(c) && !c._Destroyed).ToArray();
		public T[] GetComponents<T>() where T : class => _Components.OfType<T>().Where(c => !(c as Object)._Destroyed).ToArray();
		public T GetComponentInChildren<T>() where T : class => transform.GetComponentInChildren(typeof(T)) as T;
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => transform.GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

		/// <summary>
		/// This stub calls the components even when the object is inactive. Unity does not send
		/// messages to inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in _Components.ToArray())
				if (c is MonoBehaviour mb && !mb._Destroyed) received |= Engine.Invoke(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public static GameObject Find(string name)
		{
			foreach (var go in Engine.SceneObjects.ToArray())
			{
				if (go._Destroyed || !go.activeInHierarchy) continue;
				// A name with a slash is matched against the end of the transform's Path() string,
				// with its leading slash dropped, so "/A/B" also finds an A that is not a root. In
				// Unity, a leading slash names a path from the root.
				if (name.Contains('/') ? go.transform.Path().EndsWith(name.TrimStart('/')) : go.name == name) return go;
			}
			return null;
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}

	public class Component : Object
	{
		internal GameObject _GameObject;
		public GameObject gameObject => _GameObject;
		public Transform transform => _GameObject?.transform;
		public override string name { get => _GameObject.name; set => _GameObject.name = value; }
		public string tag { get => _GameObject.tag; set => _GameObject.tag = value; }

		public Component GetComponent(Type type) => _GameObject.GetComponent(type);
		public T GetComponent<T>() where T : class => _GameObject.GetComponent<T>();
		public Component GetComponent(string type) => _GameObject.GetComponent(type);
		public T[] GetComponents<T>() where T : class => _GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() where T : class => _GameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => _GameObject.GetComponentsInChildren<T>(includeInactive);

		public Renderer renderer => _GameObject.renderer;
		public Collider collider => _GameObject.collider;
		public Rigidbody rigidbody => _GameObject.rigidbody;
		public Animation animation => _GameObject.animation;
		public Camera camera => _GameObject.camera;
	}

	public class Behaviour : Component
	{
		bool _Enabled = true;
		public bool enabled
		{
			get => _Enabled;
			set { if (_Enabled == value) return; _Enabled = value; Engine.EnabledChanged(this); }
		}
	}
}
