// Stand-in for Unity's GameObject: a named, tagged object holding a Transform and components; SetActive runs Awake/OnEnable/OnDisable down the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		Transform transformField;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transformField = rect ? new RectTransform() : new Transform();
			transformField.gameObject = this;
			components.Add(transformField);
			Host.Register(this);
		}

		public Transform transform { get { return transformField; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfFlag) return false;
				Transform p = transformField.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (!was && now) Activate(this);
			else if (was && !now) Deactivate(this);
		}

		// Awake (first time) and OnEnable for every component on the newly active part of the hierarchy.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c is Behaviour b && !c.destroyed) b.OnBecameActive();
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag && go.activeInHierarchy) Activate(child.gameObject);
		}

		// OnDisable for every enabled component; coroutines of the deactivated objects stop.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && !c.destroyed) b.OnBecameInactive();
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) Deactivate(child.gameObject);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(transformField is RectTransform))
				{
					var rt = new RectTransform();
					transformField.ReplaceWith(rt);
					transformField = rt;
					components[0] = rt;
				}
				return transformField;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.Attach(c);
			if (c is Behaviour b && activeInHierarchy) b.OnBecameActive();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		// Depth first, self included, active objects only. Parents are not asked: a prefab (kept under an
		// inactive holder) is searched as Unity searches a prefab asset.
		public T GetComponentInChildren<T>()
		{
			if (destroyed || !activeSelfFlag) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transformField.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// Self first, then up the parents; active objects only.
		public T GetComponentInParent<T>()
		{
			for (Transform t = transformField; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.Objects()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Host.Objects()) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
