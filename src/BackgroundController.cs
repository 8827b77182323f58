/*
 * Fades the attached sprite's alpha toward a target over a given time, counted in unscaled time so
 * fades keep running while the time scale is zero. Each FadeIn or FadeOut call stops the running
 * fade and starts from the alpha reached so far, so the latest call wins; isActive changes at
 * once, not when the fade ends.
 */
using System.Collections;
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
	public bool isActive;
	private Coroutine fadeInCoroutine;
	private Coroutine fadeOutCoroutine;
	public void FadeOut(float fadeTime)
	{
		StopAllCoroutines();
		fadeOutCoroutine = StartCoroutine(FadeOutRoutine(fadeTime));
		isActive = false;
	}
	private IEnumerator FadeOutRoutine(float fadeTime)
	{
		float elapsed = 0f;
		float percentage = 0f;
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		float startAlpha = renderer.color.a;
		while (percentage < 1f)
		{
			Color rendererColor = renderer.color;
			renderer.color = new Color(rendererColor.r, rendererColor.g, rendererColor.b, Mathf.Lerp(startAlpha, 0f, percentage));
			elapsed += Time.unscaledDeltaTime;
			// Progress is updated after the colour is set: with fadeTime 0.5 and 0.1 s frames the
			// loop draws 0, 0.2, 0.4, 0.6 and 0.8, then exits at 1.
			percentage = Mathf.Clamp01(elapsed / fadeTime);
			yield return null;
		}
		Color color = renderer.color;
		// With percentage at 1 this lands exactly on the target alpha.
		renderer.color = new Color(color.r, color.g, color.b, Mathf.Lerp(color.a, 0f, percentage));
	}
	public void FadeIn(float fadeTime, float alpha)
	{
		StopAllCoroutines();
		fadeInCoroutine = StartCoroutine(FadeInRoutine(fadeTime, alpha));
		isActive = true;
	}
	private IEnumerator FadeInRoutine(float fadeTime, float alpha)
	{
		float elapsed = 0f;
		float percentage = 0f;
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		float startAlpha = renderer.color.a;
		// The collider turns on as the fade begins, before the sprite is fully shown.
		GetComponent<Collider>().enabled = true;
		while (percentage < 1f)
		{
			Color rendererColor = renderer.color;
			renderer.color = new Color(rendererColor.r, rendererColor.g, rendererColor.b, Mathf.Lerp(startAlpha, alpha, percentage));
			elapsed += Time.unscaledDeltaTime;
			percentage = Mathf.Clamp01(elapsed / fadeTime);
			yield return null;
		}
		Color color = renderer.color;
		renderer.color = new Color(color.r, color.g, color.b, Mathf.Lerp(color.a, alpha, percentage));
	}
}
