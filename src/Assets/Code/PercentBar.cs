/*
 * Draws two overlapping horizontal bars, a green one for currentValue1 and a yellow one for
 * currentValue2, by scaling the X of the child objects levelbar_min and levelbar_max. Start finds
 * those children and applies the inspector values, and callers then update the bars through the
 * two- or three-argument setValue.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.UI;
using Boo.Lang;
using System.Runtime.CompilerServices;

[Serializable]
public class PercentBar : MonoBehaviour
{
	public float maxBar = 100;
	public float maxValue = 100;
	public float currentValue1;
	public float currentValue2;
	GameObject greenBar;
	GameObject yellowBar;

	public virtual void Start()
	{
		Component gtemp = null;
		Component ytemp = null;
		gtemp = transform.FindChild("levelbar_min");
		ytemp = transform.FindChild("levelbar_max");
		if (gtemp != null)
		{
			greenBar = gtemp.gameObject;
		}
		if (ytemp != null)
		{
			yellowBar = ytemp.gameObject;
		}
		setValue();
	}

	public virtual void Update()
	{
	}

	void setValue()
	{
		setValue(currentValue1, currentValue2);
	}

	public virtual void setValue(float newValue1, float newValue2, float newMax)
	{
		// maxValue is stored even when the guard in setValue then skips the update.
		maxValue = newMax;
		setValue(newValue1, newValue2);
	}

	public virtual void setValue(float newValue1, float newValue2)
	{
		// Nothing changes unless both maxima are positive and both bars were found.
		if ((maxValue > 0 && maxBar > 0 && greenBar != null && yellowBar != null))
		{
			currentValue1 = newValue1;
			currentValue2 = newValue2;
			if ((currentValue1 > maxValue))
			{
				currentValue1 = maxValue;
			}
			if ((currentValue2 > maxValue))
			{
				currentValue2 = maxValue;
			}
			// The yellow value is never shown below the green one. With maxValue 100 and maxBar 2,
			// values 30 and 20 become 30 and 30, so both bars scale to 0.6.
			if ((currentValue2 < currentValue1))
			{
				currentValue2 = currentValue1;
			}
			float gscale = currentValue1 * maxBar / maxValue;
			// Scale is kept between 0.001 and maxBar, so a zero or negative value leaves a thin
			// sliver rather than a zero scale.
			if ((gscale < 0.001f))
			{
				gscale = 0.001f;
			}
			if ((gscale > maxBar))
			{
				gscale = maxBar;
			}
			greenBar.transform.localScale = new Vector3(gscale, greenBar.transform.localScale.y, greenBar.transform.localScale.z);
			if (yellowBar != null)
			{
				float yscale = currentValue2 * maxBar / maxValue;
				if ((yscale < 0.001f))
				{
					yscale = 0.001f;
				}
				if ((yscale > maxBar))
				{
					yscale = maxBar;
				}
				yellowBar.transform.localScale = new Vector3(yscale, yellowBar.transform.localScale.y, yellowBar.transform.localScale.z);
			}
		}
	}

	public virtual void Main()
	{
	}

}
