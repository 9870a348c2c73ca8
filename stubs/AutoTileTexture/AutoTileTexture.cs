// Stand-in for the AutoTileTexture script: in the game it tiles the texture to the object's scale. Nothing
// is drawn here and the Material stand-in has no texture settings, so there is nothing to recalculate.
using UnityEngine;

public class AutoTileTexture : MonoBehaviour
{
	public void RecalculateTextScale() { }
}
