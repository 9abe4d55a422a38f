/*
 * Steps through a looping image array at framesPerSecond using unscaled time, so the time scale
 * does not slow it down.
 */
using UnityEngine;

[System.Serializable]
public class HelpSlideshow
{
	public Texture2D[] images;
	public float framesPerSecond;

	private int currentFrame;
	private float currentTime;

	public void UpdateSlideshow()
	{
		currentTime += Time.unscaledDeltaTime;

		// The loop catches up after a long frame, e.g. 0.5 s at 4 fps advances two images and
		// leaves no remainder.
		while( currentTime >= ( 1.0f / framesPerSecond ) )
		{
			currentFrame++;

			if( currentFrame >= images.Length )
			{
				currentFrame = 0;
			}

			currentTime -= ( 1.0f / framesPerSecond );
		}
	}

	public void Reset()
	{
		currentTime = 0;
		currentFrame = 0;
	}

	public Texture2D GetCurrentImage()
	{
		return images[currentFrame];
	}
}
