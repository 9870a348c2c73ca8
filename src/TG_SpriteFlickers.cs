/*
 * While flickering is on, toggles the sprite between fully hidden and fully shown every 0.1
 * seconds. StopFlicker leaves it fully shown.
 */
using UnityEngine;

public class TG_SpriteFlickers : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

	private bool startFlicker;

	private float delayCounter;

	private float delay = 0.1f;

	public void StartFlicker()
	{
		startFlicker = true;
		delayCounter = 0f;
	}

	public void StopFlicker()
	{
		startFlicker = false;
		delayCounter = 0f;
		Color color = spriteRenderer.color;
		color.a = 1f;
		spriteRenderer.color = color;
	}

	private void Update()
	{
		if (startFlicker)
		{
			delayCounter += Time.deltaTime;
			// Waits until a full delay has built up, then resets the count.
			if (!(delayCounter >= delay))
			{
				return;
			}
			delayCounter = 0f;
			Color color = spriteRenderer.color;
			if (color.a <= 0f)
			{
				color.a = 1f;
			}
			else
			{
				color.a = 0f;
			}
			spriteRenderer.color = color;
		}
	}
}
