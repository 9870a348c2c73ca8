// Stand-in for Unity's MonoBehaviour: a script component; the engine calls its messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, ...) by reflection, and it runs coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
		public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }
	}
}
