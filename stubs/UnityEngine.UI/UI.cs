// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Image, Text, Selectable, Button, Slider, ScrollRect):
// graphics keep their colour, sprite and text and draw nothing; a Button's onClick is invoked by whoever clicks
// it (the host or a test); a Slider clamps its value; a ScrollRect's velocity is stopped by StopMovement.
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		// The RectTransform takes the sprite's size in pixels.
		public void SetNativeSize()
		{
			RectTransform rt = GetComponent<RectTransform>();
			if (sprite != null && rt != null) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		// Kept per button, so a copy made by Instantiate gets its own event: runtime listeners are not copied.
		static readonly ConditionalWeakTable<Button, ButtonClickedEvent> events = new ConditionalWeakTable<Button, ButtonClickedEvent>();

		public ButtonClickedEvent onClick { get { return events.GetOrCreateValue(this); } }
	}

	public class Slider : Selectable
	{
		float current;

		// From 0 to 1, as a Slider with the default range.
		public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
	}

	public class ScrollRect : MonoBehaviour
	{
		public Vector2 velocity;

		public void StopMovement() { velocity = Vector2.zero; }
	}
}
