// Stand-in for the AutoTileTexture script: tiles the texture to the object's scale, so a stretched
// piece repeats its texture instead of stretching it. The Material stand-in has no texture settings,
// so the tiling is kept here, in textureScale.
using UnityEngine;

public class AutoTileTexture : MonoBehaviour
{
	public Vector2 textureScale = Vector2.one;

	public void RecalculateTextScale()
	{
		Vector3 scale = transform.localScale;
		textureScale = new Vector2(scale.x, scale.y);
	}
}
