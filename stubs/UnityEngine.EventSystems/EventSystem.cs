// Stand-in for Unity's EventSystem: `current` is the last one enabled. There is no pointer over UI unless the
// host says so with EventSystem.pointerOverUI.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public static bool pointerOverUI;

		static EventSystem() { Host.Resetting += () => { current = null; pointerOverUI = false; }; }

		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }

		public bool IsPointerOverGameObject() { return pointerOverUI; }
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
	}
}
