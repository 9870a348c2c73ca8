// Stand-in for Unity's EventSystem: `current` is the last one enabled. The host presses UI buttons itself and
// taps only the world, so no pointer is ever over a UI object.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		static EventSystem() { Host.Resetting += () => current = null; }

		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }

		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
