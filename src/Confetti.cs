/*
 * Pops one piece outward into place. ForceAwake records its current position and scale as the
 * target, and StartAnimation then moves it in from 2 units nearer the world origin while growing
 * it from 0.2 to 1.2 times that scale.
 */
using System;
using UnityEngine;
public class Confetti : MonoBehaviour
{
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float alpha;
	private Vector3 startScale;
	private Vector3 endScale;
	public void StartAnimation()
	{
		this.alpha = 0f;
		this.Update();
	}
	public void ForceAwake()
	{
		this.endPosition = base.transform.position;
		Vector3 direction = Vector3.zero - this.endPosition;
		direction.z = 0f;
		direction.Normalize();
		this.startPosition = this.endPosition + direction * 2f;
		this.endScale = base.transform.localScale * 1.2f;
		this.startScale = base.transform.localScale * 0.2f;
	}
	private void Update()
	{
		if (this.alpha < 1f)
		{
			// Capping frame time at 0.05 s keeps a hitch from skipping the motion, and the tween
			// takes at least 0.5 s.
			float frameTime = Mathf.Min(Time.deltaTime, 0.05f);
			this.alpha = Mathf.Min(this.alpha + frameTime * 2f, 1f);
			Vector3 position = Vector3.Lerp(this.startPosition, this.endPosition, this.alpha);
			position.z = this.endPosition.z;
			base.transform.position = position;
			base.transform.localScale = Vector3.Lerp(this.startScale, this.endScale, this.alpha);
		}
	}
}
