/*
 * Turns on shadow casting for this object's SpriteRenderer when it starts.
 */
using UnityEngine;

public class TG_SpriteRendererSetting : MonoBehaviour
{
	private void Start()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
	}

	private void Update()
	{
	}
}
