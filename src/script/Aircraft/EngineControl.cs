/*
 * Coordinates the engines array: it starts them one at a time, shuts them down one at a time, and
 * moves a shared speed value gradually toward a target that it then passes to every engine.
 * Startup moves to the next engine only once the current one reports running. Shutdown waits three
 * seconds after each engine stops running before moving on. BlowEngine picks one random engine,
 * and FireEngine later sets that same engine on fire.
 */
using UnityEngine;

[System.Serializable]
public class EngineControl : MonoBehaviour
{
	public EngineData[] engines;
	/// <summary>
	/// Index of the engine being started or shut down, or -1 when no sequence is running.
	/// </summary>
	private int engineStart = -1;
	private int engineShutdown = -1;
	private float engineTimer;
	private bool noReverse;
	private float currentSpeed;
	private float engineSpeed;
	private float maxSpeed = 5f;
	private int engineBlowed;

	public virtual void Update()
	{
		if (!MainVars.GamePaused)
		{
			// Engine Shutdown Checks
			if (engineShutdown >= 0)
			{
				if (engines[engineShutdown].isRunning())
				{
					// Called only while the engine reports full speed; once its rotation starts to
					// decay, isRunning is false and the three-second wait begins.
					engines[engineShutdown].ShutdownEngine();
				}
				else
				{
					engineTimer += Time.deltaTime;
					if (engineTimer > 3)
					{
						engineShutdown++;
						engineTimer = 0;
						if (engineShutdown >= engines.Length) engineShutdown = -1;
					}
				}
			}
			// Engine Startup Checks
			if (engineStart >= 0)
			{
				if (engines[engineStart].isRunning() == false)
				{
					// StartEngine is sent only while the engine is at rest, because each call
					// resets its rotation to 10 and restarts the spin-up.
					if (engines[engineStart].isStarted() == false) engines[engineStart].StartEngine();
				}
				else
				{
					engineStart++;
					if (engineStart >= engines.Length) engineStart = -1;
				}
			}
			if (currentSpeed != engineSpeed)
			{
				float tSpd = currentSpeed;
				if (currentSpeed < engineSpeed)
				{
					// Speed moves 1 unit per second toward engineSpeed and is clamped so it does
					// not overshoot.
					tSpd += Time.deltaTime;
					if (tSpd > engineSpeed) tSpd = engineSpeed;
				}
				else
				{
					tSpd -= Time.deltaTime;
					if (tSpd < engineSpeed) tSpd = engineSpeed;
				}
				currentSpeed = tSpd;
				for (int e = 0; e < engines.Length; e++)
				{
					engines[e].setSpeed(currentSpeed);
				}
			}
		}
	}

	public virtual void setEngines(bool isOn)
	{
		noReverse = false;
		for (int e = 0; e < engines.Length; e++)
		{
			engines[e].setEngine(isOn);
		}
	}

	// Startup and Shutdown
	public virtual void StartEngines()
	{
		engineStart = 0;
		engineTimer = 0;
		noReverse = false;
	}

	public virtual void ShutdownEngines()
	{
		engineShutdown = 0;
		engineTimer = 0;
	}

	public virtual void ReverseEngine()
	{
		if (noReverse == false)
		{
			for (int e = 0; e < engines.Length; e++)
			{
				engines[e].SetReverse();
			}
		}
	}

	public virtual void sparkPlay()
	{
		for (int e = 0; e < engines.Length; e++)
		{
			engines[e].sparkPlay();
		}
	}

	public virtual void sparkStop()
	{
		for (int e = 0; e < engines.Length; e++)
		{
			engines[e].sparkStop();
		}
	}

	public virtual void BlowEngine()
	{
		// The integer overload excludes the upper bound, giving 0 to Length-1; the index is kept
		// so FireEngine targets the same engine.
		engineBlowed = Random.Range(0, engines.Length);
		noReverse = true;
		engines[engineBlowed].BlowEngine();
	}

	public virtual void FireEngine()
	{
		engines[engineBlowed].FireEngine();
	}

	public virtual void SoundStop()
	{
		for (int e = 0; e < engines.Length; e++)
		{
			engines[e].SoundStop();
		}
	}

	public virtual void setSpeed(float tCurSpeed, float tTgtSpeed)
	{
		// Overshoots the target by the remaining gap, then clamps to between the target and
		// maxSpeed: current 2, target 3 gives 4; current 4, target 3 gives 2, raised to 3; current
		// 1, target 4 gives 7, capped at 5.
		float tSpd = tTgtSpeed + (tTgtSpeed - tCurSpeed);
		if (tSpd < tTgtSpeed) tSpd = tTgtSpeed;
		if (tSpd > maxSpeed) tSpd = maxSpeed;
		engineSpeed = tSpd;
	}
	public virtual void Main() {
	}
}
