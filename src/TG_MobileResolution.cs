/*
 * Reads the device's current resolution on Awake and holds a coroutine that halves it toward the
 * configured minimums, then applies the result as a fullscreen resolution through
 * Screen.SetResolution.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TG_MobileResolution : MonoBehaviour 
{
	[SerializeField]
	private bool adjustResolution;
	[SerializeField]
	private float minimumWidth;
	[SerializeField]
	private float minimumHeight;
	[SerializeField]
	private float currentWidth;
	[SerializeField]
	private float currentHeight;
	private float defWidth;
	private float defHeight;

	void Awake()
	{
		currentWidth = Screen.currentResolution.width;
		currentHeight = Screen.currentResolution.height;
	}

	void Start()
	{

	}

	IEnumerator AdjustResolution()
	{
		int finalWidth = 0;
		int finalHeight = 0;

		if(currentWidth > minimumWidth && currentHeight > minimumHeight)
		{
			// Halving continues only while both dimensions stay above their minimums, so it stops
			// as soon as either one reaches or drops below its minimum.
			while(currentWidth > minimumWidth && currentHeight > minimumHeight)
			{
				Debug.Log("Reducing Resolution");
				currentWidth *= 0.5f;
				currentHeight *= 0.5f;
			}

			yield return (null);

			// The coroutine takes one step back up if the last halving left a fraction or fell
			// under a minimum. Example 1920x1080 with minimums 500x300: halving gives 960x540,
			// then 480x270. Since 480 is under 500, it doubles back to 960x540.
			if(currentHeight % 1 != 0 || currentWidth % 1 != 0 || currentWidth < minimumWidth || currentHeight < minimumHeight)
			{
				Debug.Log("is Decimal");

				currentWidth *= 2;
				currentHeight *= 2;

				finalWidth = (int)currentWidth;
				finalHeight = (int)currentHeight;

				Screen.SetResolution(finalWidth,finalHeight,true);
			}
			else
			{
				Debug.Log("Not Decimal");

				finalWidth = (int)currentWidth;
				finalHeight = (int)currentHeight;

				Screen.SetResolution(finalWidth,finalHeight,true);
			}
		}
		else
		{
			Debug.Log("Use Default Resolution");

			finalWidth = (int)currentWidth;
			finalHeight = (int)currentHeight;

			Screen.SetResolution(finalWidth,finalHeight,true);
		}

		Debug.Log("final res : " + Screen.currentResolution.width + " x " + Screen.currentResolution.height);

	}
}
