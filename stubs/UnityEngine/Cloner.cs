// Stand-in for what Unity's Instantiate does: a deep copy of a GameObject with its children,
// components and serialized field values, where references into the copied tree point into the
// copy. The copy is woken as a scene object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null) return CloneAsset(original);
			Object result = null;
			// The copy is built inside Engine.Load, so an Instantiate made while a scene builder
			// runs gets its Awake and OnEnable only when that build ends; Unity calls them before
			// Instantiate returns.
			Engine.Load(() =>
			{
				bool was = Engine.BuildingAsset;
				Engine.BuildingAsset = false;
				try
				{
					var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
					var copy = CopyTree(sourceGo, null, map);
					foreach (var pair in map.ToList())
						if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
					copy.transform.localPosition = position ?? sourceGo.transform.position;
					copy.transform.localRotation = rotation ?? sourceGo.transform.rotation;
					copy.transform.localScale = sourceGo.transform.localScale;
					copy.name = sourceGo.name + "(Clone)";
					result = original is GameObject ? copy : (Object)map[original];
				}
				finally { Engine.BuildingAsset = was; }
			});
			return result;
		}

		static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			// Field values are copied as they stand, so an array, list or nested serializable
			// object is shared by the asset and its copy; Unity's Instantiate gives the copy its
			// own.
			foreach (var f in Fields(original.GetType())) f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go._ActiveSelf = source._ActiveSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
			{
				go.transform._Parent = parent;
				parent._Children.Add(go.transform);
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source._Components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy._GameObject = go;
				go._Components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform._Children) CopyTree(child.gameObject, go.transform, map);
			foreach (var c in go._Components.Skip(1)) Engine.ComponentAdded(c);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> _Fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or
		/// [NonSerialized], and not delegates.</summary>
		static FieldInfo[] Fields(Type type)
		{
			if (_Fields.TryGetValue(type, out var found)) return found;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Namespace == "UnityEngine" || t.Assembly == typeof(Object).Assembly)));
			return _Fields[type] = list.ToArray();
		}

		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			if (source is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
			foreach (var f in Fields(source.GetType()))
			{
				if (f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) continue;
				f.SetValue(copy, CopyValue(f.GetValue(source), map));
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
				case string _: return value;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
					return arr;
				case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var list = (IList)Activator.CreateInstance(value.GetType());
					foreach (var item in l) list.Add(CopyValue(item, map));
					return list;
			}
			var type = value.GetType();
			// A dictionary or non-serializable object goes over as the same instance; Unity
			// doesn't serialize these, so its copy keeps what its constructor set.
			if (type.IsPrimitive || type.IsEnum || !type.IsSerializable || value is IDictionary) return value;
			if (map.TryGetValue(value, out var done)) return done;
			var copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
			if (!type.IsValueType) map[value] = copy;
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsNotSerialized))
				f.SetValue(copy, CopyValue(f.GetValue(value), map));
			return copy;
		}
	}
}
