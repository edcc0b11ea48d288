/*
 * Animates the single ChangeAnimation object, registered in Awake, as a transition card between
 * two RectTransforms. FadeInLerp snaps the card's size and position onto the start rect and fades
 * its Image alpha from 0 up to 1. FlyOutLerp tweens size and position from start to end, then
 * fades alpha back to 0. Both are static coroutines that read Instance, so Awake must have run
 * before a caller passes either one to StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class ChangeAnimation : MonoBehaviour
{
	public static ChangeAnimation Instance;
	private void Awake()
	{
		ChangeAnimation.Instance = this;
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
	public static IEnumerator FadeInLerp(RectTransform start, RectTransform end)
	{
		float lerpInSpeed = 4f;
		float alpha = 0f;
		// With alpha still 0, the card takes exactly the start rect's size and position, and z
		// stays the card's own.
		RectTransform rect = ChangeAnimation.Instance.GetComponent<RectTransform>();
		float width = (end.rect.width - start.rect.width) * alpha + start.rect.width;
		float height = (end.rect.height - start.rect.height) * alpha + start.rect.height;
		Vector3 pos = (end.position - start.position) * alpha + start.position;
		pos.z = rect.position.z;
		rect.sizeDelta = new Vector2(width, height);
		rect.position = pos;
		Image img = ChangeAnimation.Instance.GetComponent<Image>();
		alpha = 0f;
		while (alpha < 1f)
		{
			// At speed 4 the fade lasts about a quarter of a second, and the cap at 1 leaves the
			// image fully opaque when the loop ends.
			alpha = Mathf.Min(1f, alpha + Time.deltaTime * lerpInSpeed);
			Color color = img.color;
			color.a = alpha;
			img.color = color;
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}
	public static IEnumerator FlyOutLerp(RectTransform start, RectTransform end)
	{
		float flyOutSpeed = 2.5f;
		float lerpOutSpeed = 3f;
		float alpha = 0f;
		RectTransform rect = ChangeAnimation.Instance.GetComponent<RectTransform>();
		for (;;)
		{
			float width = (end.rect.width - start.rect.width) * alpha + start.rect.width;
			float height = (end.rect.height - start.rect.height) * alpha + start.rect.height;
			Vector3 pos = (end.position - start.position) * alpha + start.position;
			pos.z = rect.position.z;
			rect.sizeDelta = new Vector2(width, height);
			rect.position = pos;
			if (alpha >= 1f)
			{
				break;
			}
			// At 2.5 per second the move lasts about 0.4 s; alpha is checked after placing, so the
			// final frame lands exactly on end.
			alpha = Mathf.Min(alpha + Time.deltaTime * flyOutSpeed, 1f);
			yield return new WaitForEndOfFrame();
		}
		Image img = ChangeAnimation.Instance.GetComponent<Image>();
		alpha = 1f;
		while (alpha > 0f)
		{
			alpha = Mathf.Max(0f, alpha - Time.deltaTime * lerpOutSpeed);
			Color color = img.color;
			color.a = alpha;
			img.color = color;
			yield return new WaitForEndOfFrame();
		}
		yield return null;
		yield break;
	}
}
