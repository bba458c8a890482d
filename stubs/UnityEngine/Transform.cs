// Stand-in for UnityEngine.Transform: the object tree (parent, children, Find, root) and
// position, rotation and scale composed through the parents. Written for the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform _Parent;
		internal readonly List<Transform> _Children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		Quaternion _LocalRotation = Quaternion.identity;
		Vector3? _LocalEuler;
		public Quaternion localRotation { get => _LocalRotation; set { _LocalRotation = value; _LocalEuler = null; } }
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => _Parent;
			set
			{
				if (_Parent == value) return;
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				_Parent?._Children.Remove(this);
				_Parent = value;
				_Parent?._Children.Add(this);
				position = p; rotation = r;
				Vector3 ps = _Parent != null ? _Parent.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				if (_Parent != null && !_Parent.gameObject._IsAsset) gameObject._IsAsset = false;
				Engine.RefreshActivation(gameObject);
			}
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform root { get { var t = this; while (t._Parent != null) t = t._Parent; return t; } }
		public int childCount => _Children.Count;
		public Transform GetChild(int index) => _Children[index];
		/// <summary>
		/// Iterates a copy of the child list, so reparenting children inside a foreach still visits
		/// each of them, whereas in Unity the loop walks the live children and can skip some.
		/// </summary>
		public IEnumerator GetEnumerator() => _Children.ToList().GetEnumerator();

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				t = t._Children.FirstOrDefault(c => !c._Destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (var c in _Children.ToList())
				foreach (var d in c.SelfAndDescendants()) yield return d;
		}
		internal string Path() => _Parent == null ? name : _Parent.Path() + "/" + name;

		internal Component GetComponentInChildren(Type type) =>
			SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.GetComponent(type)).FirstOrDefault(c => c != null);
		internal Component[] GetComponentsInChildren(Type type, bool includeInactive) =>
			SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents(type)).ToArray();

		public Vector3 position
		{
			get => _Parent == null ? localPosition : _Parent.TransformPoint(localPosition);
			set => localPosition = _Parent == null ? value : _Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _Parent == null ? localRotation : _Parent.rotation * localRotation;
			set => localRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value;
		}
		/// <summary>Angles set are kept (in 0..360) and read back as they were set.</summary>
		public Vector3 localEulerAngles
		{
			get => _LocalEuler ?? _LocalRotation.eulerAngles;
			set { _LocalRotation = Quaternion.Euler(value); _LocalEuler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
		public Vector3 eulerAngles
		{
			get => _Parent == null || _Parent.rotation == Quaternion.identity ? localEulerAngles : rotation.eulerAngles;
			set { if (_Parent == null || _Parent.rotation == Quaternion.identity) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}
		public Vector3 lossyScale => _Parent == null ? localScale : Vector3.Scale(_Parent.lossyScale, localScale);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _Parent == null ? v : _Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_Parent != null) p = _Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public void Translate(Vector3 t) => Translate(t, Space.Self);
		public void Translate(Vector3 t, Space space) => position += space == Space.World ? t : rotation * t;
	}
}
