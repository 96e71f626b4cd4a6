/*
 * Fires the flap animator's triggers and remembers the position (0 retracted, 1 takeoff, 2 full)
 * so that retracting uses the trigger that matches it.
 */
using UnityEngine;

[System.Serializable]
public class FlapControl : MonoBehaviour
{
	Animator flapAnim;
	int flapPos;

	public virtual void Start()
	{
		flapAnim = (transform.GetComponent("Animator") as Animator);
	}

	public virtual void FlapRetract()
	{
		if (flapAnim != null)
		{
			// Any position other than takeoff, including already retracted, uses "Retract Full".
			if (flapPos == 1) flapAnim.SetTrigger("Retract TO");
			else flapAnim.SetTrigger("Retract Full");
		}
		flapPos = 0;
	}

	public virtual void FlapTO()
	{
		if (flapAnim != null) flapAnim.SetTrigger("Extend TO");
		flapPos = 1;
	}

	public virtual void FlapFull()
	{
		if (flapAnim != null) flapAnim.SetTrigger("Extend Full");
		flapPos = 2;
	}
	public virtual void Main() {
	}
}
