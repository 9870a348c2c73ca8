// Stand-in for Unity's Android Java bridge: there is no device, so every call answers default(R).
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public R Call<R>(string methodName, params object[] args) { return default(R); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }

		public R CallStatic<R>(string methodName, params object[] args) { return default(R); }
	}
}
