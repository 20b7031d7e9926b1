/*
 * Static helpers that map time to 0–1 progress and turn fractional sizes into whole pixel counts.
 */
using UnityEngine;

public class SMTransitionUtils
{
	public static float SmoothProgress(float startOffset, float duration, float time)
	{		
		return Mathf.SmoothStep(0, 1, SMTransitionUtils.Progress(startOffset, duration, time));
	}
	
	public static float Progress(float startOffset, float duration, float time)
	{
		return Mathf.Clamp(time - startOffset, 0, duration) / duration;
	}
	
	/// <summary>
	/// Values up to 1 are taken as a fraction of maxSize and larger ones as absolute: with maxSize
	/// 800, 0.5 gives 400 and 1200 is clamped to 800.
	/// </summary>
	public static int ToAbsoluteSize(float value, int maxSize)
	{
		if (value <= 1f)
		{
			value = maxSize * value;
		}

		return (int)Mathf.Clamp(Mathf.Floor(value), 0f, maxSize);
	}
}
