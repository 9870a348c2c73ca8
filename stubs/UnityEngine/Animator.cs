// Stand-in for Unity's Animator: it plays nothing; it keeps the parameter values set on it.
// The host sets `parameters` (the controller's parameter list).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AnimatorControllerParameter
	{
		public string name;
	}

	public class Animator : Behaviour
	{
		public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];

		// Kept per animator, so a copy made by Instantiate starts with no values, as a new Animator does.
		static readonly ConditionalWeakTable<Animator, Dictionary<string, object>> values = new ConditionalWeakTable<Animator, Dictionary<string, object>>();

		Dictionary<string, object> Values { get { return values.GetOrCreateValue(this); } }

		public void SetBool(string name, bool value) { Values[name] = value; }
		public void SetFloat(string name, float value) { Values[name] = value; }
		public void SetTrigger(string name) { Values[name] = true; }

		public bool GetBool(string name) { return Values.TryGetValue(name, out object v) && v is bool b && b; }
	}
}
