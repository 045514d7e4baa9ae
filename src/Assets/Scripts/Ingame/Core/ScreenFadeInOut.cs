/*
 * Moves alpha between 0 and 1 over a given number of seconds, using one object that is created on
 * first use and kept across scene loads. Each fade stops the one already running, so its done
 * callback is never called.
 */
using UnityEngine;
using System;
using System.Collections;

// Screen fade: FadeIn covers the screen with the color, FadeOut uncovers it; done is called at the end.
public class ScreenFadeInOut : MonoBehaviour
{
	static ScreenFadeInOut instance;

	public Color color;
	public float alpha = 0.0f;

	public static void FadeIn(float seconds, Color color, Action done)
	{
		fade(seconds, color, 0.0f, 1.0f, done);
	}

	public static void FadeOut(float seconds, Color color, Action done)
	{
		fade(seconds, color, 1.0f, 0.0f, done);
	}

	static void fade(float seconds, Color color, float from, float to, Action done)
	{
		if (null == instance)
		{
			GameObject obj = new GameObject("ScreenFadeInOut");
			DontDestroyOnLoad(obj);
			instance = obj.AddComponent<ScreenFadeInOut>();
		}

		instance.StopAllCoroutines();
		instance.color = color;
		instance.StartCoroutine(instance.fading(seconds, from, to, done));
	}

	IEnumerator fading(float seconds, float from, float to, Action done)
	{
		float time = 0.0f;
		// Alpha is set before each frame's yield. With seconds at zero or below, the loop is
		// skipped and alpha jumps straight to its end value.
		while (time < seconds)
		{
			alpha = Mathf.Lerp(from, to, time / seconds);
			yield return null;
			time += Time.deltaTime;
		}

		alpha = to;
		// done is called without a null check, so callers must pass one.
		done();
	}
}
