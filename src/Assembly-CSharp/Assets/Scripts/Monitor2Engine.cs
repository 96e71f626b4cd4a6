/*
 * Drives a weather monitor: a wind arrow, speed and runway text, and one visible precipitation
 * image at a time.
 */
using System;
using UnityEngine;

[Serializable]
public class Monitor2Engine : MonoBehaviour
{
	public GameObject windArrow;

	public TextMesh windSpeed;

	public TextMesh runway;

	public string[] runwayText;

	public GameObject[] precipImage;

	private int lastPrecip;

	public Monitor2Engine()
	{
	}

	public virtual void setWind(float wDir, float wSpeed, int wRwy)
	{
		// Formats speed as two digits, so 7 shows "SPEED 07KT". wRwy indexes runwayText.
		windArrow.transform.eulerAngles = new Vector3(0f, 0f, wDir + 180f);
		windSpeed.text = "SPEED " + wSpeed.ToString("00") + "KT";
		runway.text = "RWY " + runwayText[wRwy];
	}

	public virtual void precipitation(int precip)
	{
		// lastPrecip starts at 0, so a first call with 0 leaves the images as they are.
		if (precip != lastPrecip)
		{
			for (int i = 0; i < precipImage.Length; i++)
			{
				precipImage[i].SetActive(precip == i);
			}
			lastPrecip = precip;
		}
	}

	public virtual void Main()
	{
	}
}
