/*
 * Turns this object's Animator off while MainVars.GamePaused is set, and checks only once every 26
 * frames.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseAnimation : MonoBehaviour
{
	private Animator thisAnimation;

	private bool isPaused;

	private bool isInit;

	private int controlCount;

	public PauseAnimation()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (!isInit)
		{
			isInit = true;
			thisAnimation = transform.GetComponent<Animator>();
		}
		// Counts 0 to 25, so it is 0 on one frame in 26; a pause can take that long to show.
		controlCount++;
		if (controlCount > 25)
		{
			controlCount = 0;
		}
		if (!(thisAnimation == null) && isPaused != MainVars.GamePaused && controlCount == 0)
		{
			isPaused = MainVars.GamePaused;
			thisAnimation.enabled = !isPaused;
		}
	}

	public virtual void Main()
	{
	}
}
