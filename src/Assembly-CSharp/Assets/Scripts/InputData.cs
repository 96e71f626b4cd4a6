/*
 * Merges mouse and single-touch input into press, release and position queries, and blocks press
 * and release while the global locks apply. Any active touch switches isMouse off; a left mouse
 * press switches it on. For touch, btnPressed turns an ongoing touch into a single down edge and a
 * single up edge.
 */
using System;
using UnityEngine;

[Serializable]
public class InputData
{
	private bool isMouse;

	private Vector3 lastTouch;

	private bool btnPressed;

	private bool onWindowLock;

	private bool onPauseLock;

	/// <summary>
	/// tWindow and tPause decide whether WindowLocked and GamePaused also block input.
	/// </summary>
	public InputData(bool tWindow, bool tPause)
	{
		lastTouch = Vector3.zero;
		isMouse = false;
		lastTouch = Vector3.zero;
		btnPressed = false;
		onWindowLock = tWindow;
		onPauseLock = tPause;
	}

	public virtual bool getButtonDown()
	{
		bool result = false;
		if (MainVars.InputLocked || (onWindowLock && MainVars.WindowLocked) || (onPauseLock && MainVars.GamePaused))
		{
			result = false;
		}
		else
		{
			bool mouseButtonDown = Input.GetMouseButtonDown(0);
			if (mouseButtonDown)
			{
				isMouse = true;
			}
			if (Input.touchCount > 0)
			{
				isMouse = false;
			}
			if (isMouse)
			{
				result = mouseButtonDown;
			}
			else if (Input.touchCount == 1 && !btnPressed)
			{
				// Fires once when exactly one touch is present, and not again until all touches
				// end.
				btnPressed = true;
				result = true;
			}
		}
		return result;
	}

	public virtual bool getButtonUp()
	{
		bool result = false;
		if (MainVars.InputLocked || (onWindowLock && MainVars.WindowLocked) || (onPauseLock && MainVars.GamePaused))
		{
			// Clearing btnPressed under a lock means a touch released during the lock produces no
			// later up event.
			btnPressed = false;
			result = false;
		}
		else
		{
			bool mouseButtonUp = Input.GetMouseButtonUp(0);
			if (mouseButtonUp)
			{
				isMouse = true;
			}
			if (Input.touchCount > 0)
			{
				isMouse = false;
			}
			if (isMouse)
			{
				result = mouseButtonUp;
			}
			else if (Input.touchCount == 0 && btnPressed)
			{
				btnPressed = false;
				result = true;
			}
		}
		return result;
	}

	public virtual Vector3 getPosition()
	{
		if (Input.GetMouseButtonDown(0))
		{
			isMouse = true;
		}
		if (Input.touchCount > 0)
		{
			isMouse = false;
		}
		Vector3 result = Vector3.zero;
		if (isMouse)
		{
			result = Input.mousePosition;
		}
		else
		{
			// Multi-touch or a release keeps the last single-touch position.
			if (Input.touchCount == 1)
			{
				lastTouch = Input.GetTouch(0).position;
			}
			result = lastTouch;
		}
		return result;
	}
}
