/*
 * Copies one float parameter from the parent animator into this object's Animator every frame.
 */
using UnityEngine;

class MobAnimatorMecanimSimple : MobAnimatorEmpty
{
	private Animator animator;

	public string paramName = string.Empty;

	private void Start()
	{
		this.animator = base.GetComponent<Animator>();
	}

	private void Update()
	{
		// No parent has been assigned yet, so there is nothing to copy.
		if (this.parent == null)
		{
			return;
		}
		this.animator.SetFloat(this.paramName, this.parent.GetFloat(this.paramName));
	}
}
