// The host's part of a scene file: objects are made inactive, their fields filled the way the scene's
// inspector holds them, then activated in order. Art and UI parts the set-up does not name are blank
// placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Placeholder
{
	static readonly List<GameObject> made = new List<GameObject>();
	static Sprite blankSprite;

	// A component on a new inactive object (a UI object when ui is set); Activate wakes it later.
	public static T Make<T>(string name, Transform parent = null, bool ui = false) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent == null) { go.SetActive(false); made.Add(go); }
		else go.transform.SetParent(parent, false);
		if (ui) go.AddComponent<RectTransform>();
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// A prefab: kept under an inactive holder so that it never wakes; Instantiate gives live copies.
	public static T Prefab<T>(string name, Transform holder) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(holder, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// An object made elsewhere that the next Activate wakes too.
	public static void Keep(GameObject go)
	{
		go.SetActive(false);
		made.Add(go);
	}

	// Wakes every object made since the last call, in the order made (Awake, OnEnable; Start on the next frame).
	public static void Activate()
	{
		GameObject[] list = made.ToArray();
		made.Clear();
		foreach (GameObject go in list) if (go != null) go.SetActive(true);
	}

	// What the loader scene holds stays through every load.
	public static void KeepAll()
	{
		foreach (GameObject go in made) UnityEngine.Object.DontDestroyOnLoad(go);
	}

	public static Sprite BlankSprite()
	{
		if (blankSprite == null) blankSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		return blankSprite;
	}

	// Fills each empty field as a scene file holds it: strings "", lists and arrays empty, serializable
	// classes created, managers and screens taken from the scene, UI parts and art as blank children.
	public static void Fill(Component c, params string[] leaveEmpty)
	{
		filling = c;
		FillObject(c, c.transform, 0, leaveEmpty);
	}

	static Component filling;

	static void FillObject(object target, Transform owner, int depth, string[] leaveEmpty)
	{
		for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				if (!serialized || f.IsNotSerialized || f.IsInitOnly || Array.IndexOf(leaveEmpty, f.Name) >= 0) continue;
				if (f.GetValue(target) != null) continue;
				bool hidden = f.IsDefined(typeof(HideInInspector), false);
				object value = Placeholder.Value(f.FieldType, f.Name, owner, depth, hidden);
				if (value != null) f.SetValue(target, value);
			}
		}
	}

	static object Value(Type type, string name, Transform owner, int depth, bool hidden)
	{
		if (type == typeof(string)) return "";
		if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			var list = (IList)Activator.CreateInstance(type);
			Type item = type.GetGenericArguments()[0];
			// Sounds and pictures are art: a scene lists at least one.
			if (item == typeof(AudioClip) || item == typeof(Sprite)) list.Add(Value(item, name, owner, depth, false));
			return list;
		}
		if (hidden || depth > 3) return null;
		if (typeof(Component).IsAssignableFrom(type))
		{
			Component found = Find(type, owner);
			if (found != null) return found;
			if (type.IsAbstract || type.GetField("instance", BindingFlags.Static | BindingFlags.Public) != null) return null;
			GameObject child = Child(name, owner, typeof(Graphic).IsAssignableFrom(type) || type == typeof(RectTransform) || typeof(Selectable).IsAssignableFrom(type));
			Component part = type == typeof(Transform) || type == typeof(RectTransform) ? child.transform : child.AddComponent(type);
			if (part is MonoBehaviour) FillObject(part, child.transform, depth + 1, new string[0]);
			return part;
		}
		if (type == typeof(GameObject))
		{
			GameObject go = Child(name, owner, owner is RectTransform);
			// A blank UI element: a picture that can be tapped.
			if (owner is RectTransform) { go.AddComponent<Image>(); go.AddComponent<Button>(); }
			return go;
		}
		if (type == typeof(Sprite)) return BlankSprite();
		if (type == typeof(Texture2D)) return new Texture2D(1, 1);
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
		{
			var o = (UnityEngine.Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
		if (type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type))
		{
			object o = Activator.CreateInstance(type);
			FillObject(o, owner, depth + 1, new string[0]);
			return o;
		}
		return null;
	}

	// A part of the same object tree first, then a manager, screen or camera of the scene (not of a prefab).
	static Component Find(Type type, Transform owner)
	{
		Transform root = owner;
		while (root.parent != null) root = root.parent;
		bool part = type.Name.StartsWith("TG_") || typeof(Rigidbody).IsAssignableFrom(type);
		if (part)
			foreach (Component c in Host.Live<Component>())
				if (type.IsInstanceOfType(c) && Root(c.transform) == root && c != filling) return c;
		if (!type.Name.StartsWith("TG_") && type != typeof(Camera)) return null;
		foreach (Component c in Host.Live<Component>())
			if (type.IsInstanceOfType(c) && !InPrefab(c.transform)) return c;
		return null;
	}

	static bool InPrefab(Transform t)
	{
		for (; t != null; t = t.parent) if (t.name == "Prefabs") return true;
		return false;
	}

	static Transform Root(Transform t)
	{
		while (t.parent != null) t = t.parent;
		return t;
	}

	static GameObject Child(string name, Transform owner, bool ui)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(owner, false);
		if (ui) go.AddComponent<RectTransform>();
		return go;
	}
}
