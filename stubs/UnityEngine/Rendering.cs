// Stand-in for Unity's rendering types (renderers, Bounds, Texture2D, Sprite, Material, Font, Gizmos,
// ScreenOrientation, TextureFormat, ShadowCastingMode): renderers keep their state and draw nothing. A sprite's
// bounds come from its rect, pixels per unit, pivot and the object's scale; a mesh's bounds are a unit cube
// scaled by the object. Textures only know their size; no image bytes reach LoadImage, which decodes none.

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { On }
}

namespace UnityEngine
{
	public enum ScreenOrientation { }

	public enum TextureFormat { RGB24 }

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public class Material : Object { }

	public class Font : Object { }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public void Apply() { }

		// Decodes nothing: the texture keeps its size; true when there were bytes to load.
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }

		// No screen to read: the pixels stay as they are.
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }   // in pixels, as in Unity
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}
	}

	public abstract class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Rendering.ShadowCastingMode shadowCastingMode;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public abstract Bounds bounds { get; }
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds { get { return new Bounds(transform.position, Collider.LossyScale(transform)); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 s = Collider.LossyScale(transform);
				Rect r = sprite.rect;
				float w = r.width / sprite.pixelsPerUnit * s.x, h = r.height / sprite.pixelsPerUnit * s.y;
				Vector3 shift = new Vector3((0.5f - sprite.pivot.x / r.width) * w, (0.5f - sprite.pivot.y / r.height) * h, 0);
				return new Bounds(transform.position + shift, new Vector3(w, h, 0));
			}
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
