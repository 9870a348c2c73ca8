// Stand-in for Unity's UnityEngine.Object: base of game objects and components; Destroy (deferred) and Instantiate (clone with remapping); a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = IsNull(a), bIsNull = IsNull(b);
			if (aIsNull || bIsNull) return aIsNull && bIsNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Kept through LoadScene: the host marks the objects that a scene's loader keeps alive.
		public static void DontDestroyOnLoad(Object target)
		{
			// Unity only warns and keeps nothing when the target is not on a root object; here the
			// walk climbs to the root and keeps that whole hierarchy.
			Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (t.parent != null) t = t.parent;
			Host.kept.Add(t.gameObject);
		}

		// Deferred to the end of the frame, as in Unity.
		public static void Destroy(Object obj) { if (!IsNull(obj)) Host.QueueDestroy(obj); }

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component originalComponent ? originalComponent.gameObject : original as GameObject;
			// Unity can also clone objects that are neither a GameObject nor a Component, such as
			// a Material; this stub throws for them.
			if (source == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);

			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(source, null, map, pairs);
			copy.name = source.name + "(Clone)";
			Transform sourceTransform = source.transform, copyTransform = copy.transform;
			copyTransform.localPosition = position ?? sourceTransform.position;
			copyTransform.localRotation = rotation ?? sourceTransform.rotation;
			copyTransform.localScale = sourceTransform.localScale;
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var p in pairs) Host.Attach(p.Value);
			if (copy.activeSelf) GameObject.Activate(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.activeSelfFlag = src.activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			src.transform.CopyLocalTo(go.transform);
			if (parent != null) go.transform.AttachTo(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				componentCopy.gameObject = go;
				go.components.Add(componentCopy);
				map[c] = componentCopy;
				pairs.Add(new KeyValuePair<Component, Component>(c, componentCopy));
			}
			for (int i = 0; i < src.transform.childCount; i++)
				CopyTree(src.transform.GetChild(i).gameObject, go.transform, map, pairs);
			return go;
		}

		// Shallow copy of the fields of the component's own type chain (not the engine's bookkeeping);
		// references into the copied hierarchy, also inside lists and arrays, point at the copies.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// Unity's clone copies only serialized fields (public or [SerializeField], not
				// [NonSerialized]); here every declared instance field of each type is copied,
				// private ones included, and only delegate fields are skipped.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		// A [Serializable] class held by a component is copied by value, as Unity's serialization copies it.
		static bool ByValue(Type t)
		{
			return t.IsClass && t.IsSerializable && t != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object n) ? n : value;
			if (value != null && ByValue(value.GetType()))
			{
				object copy = Activator.CreateInstance(value.GetType());
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			if (value is Array arr && (typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()) || ByValue(arr.GetType().GetElementType())))
			{
				var arrayCopy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) arrayCopy.SetValue(Remap(arr.GetValue(i), map), i);
				return arrayCopy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)
				&& (typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]) || ByValue(value.GetType().GetGenericArguments()[0])))
			{
				var listCopy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in list) listCopy.Add(Remap(e, map));
				return listCopy;
			}
			return value;
		}
	}
}
