// Stand-in for Unity's Component and Behaviour: a part of a GameObject; a Behaviour can be enabled and disabled.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken, started, onEnableCalled;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (destroyed || !gameObject.activeInHierarchy) return;
				if (value) OnBecameActive(); else OnBecameInactive();
			}
		}

		public bool isActiveAndEnabled { get { return !destroyed && enabledFlag && gameObject.activeInHierarchy; } }

		internal void OnBecameActive()
		{
			if (!awoken) { awoken = true; Host.Message(this, "Awake"); }
			if (enabledFlag && !onEnableCalled && !destroyed && gameObject.activeInHierarchy) { onEnableCalled = true; Host.Message(this, "OnEnable"); }
		}

		internal void OnBecameInactive()
		{
			if (onEnableCalled) { onEnableCalled = false; Host.Message(this, "OnDisable"); }
			if (!gameObject.activeInHierarchy) Host.StopCoroutines(this);
		}
	}
}
