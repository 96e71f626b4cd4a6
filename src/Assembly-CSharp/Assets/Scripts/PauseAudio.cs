/*
 * Pauses all audio while the game is paused. On resume, audio stays paused if masterVolume is 0.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseAudio : MonoBehaviour
{
	private bool isPaused;

	private int controlCount;

	public PauseAudio()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// Counts 0 to 26, so it checks once every 27 frames.
		controlCount++;
		if (controlCount > 26)
		{
			controlCount = 0;
		}
		if (isPaused != MainVars.GamePaused && controlCount == 0)
		{
			isPaused = MainVars.GamePaused;
			if (isPaused)
			{
				AudioListener.pause = true;
			}
			else
			{
				AudioListener.pause = MainVars.masterVolume == 0;
			}
		}
	}

	public virtual void Main()
	{
	}
}
