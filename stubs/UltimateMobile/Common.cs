// Stand-in for Stan's Assets common types: Singleton<T> (a MonoBehaviour whose Instance is the live
// one, or a new GameObject with T when there is none) and the Error model.
using System.Linq;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null) instance = Host.Live<T>().FirstOrDefault();
				if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
				return instance;
			}
		}
	}
}

namespace SA.Common.Models
{
	public class Error
	{
		public int Code;
		public string Description;
		public Error(int code, string description) { Code = code; Description = description; }
	}
}
