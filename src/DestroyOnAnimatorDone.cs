/*
 * Destroys its GameObject once the Animator's base layer enters a state named Done, or at once if
 * there is no Animator.
 */
using System;
using UnityEngine;
public class DestroyOnAnimatorDone : MonoBehaviour
{
	private Animator animator;
	private void Start()
	{
		this.animator = base.GetComponent<Animator>();
	}
	private void Update()
	{
		if (this.animator == null || this.animator.GetCurrentAnimatorStateInfo(0).IsName("Done"))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
