/*
 * Runs the time-of-day sky, weather and lights. Sky animation and time are disabled whenever the
 * game is paused. On the first frame after the game starts, the weather is seeded. After that,
 * fog, cloud cover and fog density ease toward targets each frame. At every lightInterval, the
 * ambient brightness decides whether airport and aircraft lights are on, recording both in the
 * current airport's data. clearLights locks all of this until startWeather unlocks it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

/// <summary>
/// Pairs a material with the resource path of the light map applied to its "_LightMap" slot while
/// lights are on.
/// </summary>
[Serializable]
public class LightMaterial
{
	public Material matObject;
	public string lightMapPath;

	public LightMaterial() : base()
	{
		lightMapPath = String.Empty;
	}
}

[Serializable]
public class DayControl : MonoBehaviour
{
	public Text hourText;
	public TOD_Sky dayManager;
	public TOD_Animation dayAnim;
	public TOD_Time dayTime;
	public RainVars rainVars;
	public float lightInterval;
	public GameObject[] lightList;
	public GameObject[] invertLightList;
	public LightMaterial[] materials;
	/// <summary>
	/// The ambient light colour as 0 to 255 channels, captured at each light check.
	/// </summary>
	public float lightRed;
	public float lightGreen;
	public float lightBlue;
	public AudioSource dayAmbient;
	public AudioSource nightAmbient;
	private Animator animator;
	private double wTime;
	private bool lightSwitch;
	private bool aircraftLightSwitch;
	private bool starting;
	/// <summary>
	/// Set by clearLights; blocks easing and light checks until startWeather clears it.
	/// </summary>
	private bool lightsLocked;
	private float lightRefresh;
	private float targetCloud;
	private float targetFog;
	private float targetFogDens;
	private float fogTime;
	private float minFogDens;
	private float maxFogDens;
	private float rainFogDens;

	public DayControl() : base()
	{
		lightInterval = 1;
		starting = true;
		targetCloud = 0.3f;
		targetFogDens = 0.001f;
		minFogDens = 0.001f;
		maxFogDens = 0.005f;
		rainFogDens = 0.0025f;
	}

	public virtual void Update()
	{
		float fogginess = dayManager.Atmosphere.Fogginess;
		float coverage = dayManager.Clouds.Coverage;
		float fogDensity = RenderSettings.fogDensity;
		if ((MainVars.GamePaused || MainVars.PauseAll) && dayAnim.enabled)
		{
			dayAnim.enabled = false;
		}
		if (!MainVars.GamePaused && !MainVars.PauseAll && !dayAnim.enabled)
		{
			dayAnim.enabled = true;
		}
		if ((MainVars.GamePaused || MainVars.PauseAll) && dayTime.enabled)
		{
			dayTime.enabled = false;
		}
		if (!MainVars.GamePaused && !MainVars.PauseAll && !dayTime.enabled)
		{
			dayTime.enabled = true;
		}
		// Seeds the targets and sky on the first started frame; easing and light checks begin the
		// frame after. lightRefresh starts at 0, so the first light check is immediate.
		if (starting && MainVars.started)
		{
			starting = false;
			clearClouds();
			startWeather();
		}
		else if (!starting && !lightsLocked && !MainVars.GamePaused && !MainVars.PauseAll)
		{
			lightRefresh -= Time.deltaTime;
			if (lightRefresh <= 0)
			{
				lightRefresh = lightInterval;
				setDayLight();
			}
			if (fogginess != targetFog)
			{
				if (targetFog > fogginess)
				{
					// Fogginess and coverage move 1/30 per second, so 0 to 1 takes 30 seconds.
					fogginess += Time.deltaTime / 30f;
					if (fogginess > targetFog)
					{
						fogginess = targetFog;
					}
				}
				else
				{
					fogginess -= Time.deltaTime / 30f;
					if (fogginess < targetFog)
					{
						fogginess = targetFog;
					}
				}
				dayManager.Atmosphere.Fogginess = fogginess;
			}
			if (coverage != targetCloud)
			{
				if (targetCloud > coverage)
				{
					coverage += Time.deltaTime / 30f;
					if (coverage > targetCloud)
					{
						coverage = targetCloud;
					}
				}
				else
				{
					coverage -= Time.deltaTime / 30f;
					if (coverage < targetCloud)
					{
						coverage = targetCloud;
					}
				}
				dayManager.Clouds.Coverage = coverage;
			}
			if (fogDensity != targetFogDens)
			{
				if (targetFogDens > fogDensity)
				{
					// Density moves 1/5000 per second, so 0.001 to 0.005 takes 20 seconds.
					fogDensity += Time.deltaTime / 5000f;
					if (fogDensity > targetFogDens)
					{
						fogDensity = targetFogDens;
					}
				}
				else
				{
					fogDensity -= Time.deltaTime / 5000f;
					if (fogDensity < targetFogDens)
					{
						fogDensity = targetFogDens;
					}
				}
				RenderSettings.fogDensity = fogDensity;
			}
			fogTime -= Time.deltaTime;
			// A new density target is picked every 120 to 560 seconds; setClouds holds its rain
			// density by setting the timer to 10000.
			if (fogTime <= 0)
			{
				targetFogDens = UnityEngine.Random.Range(minFogDens, maxFogDens);
				fogTime = UnityEngine.Random.Range(120f, 560f);
			}
		}
	}

	/// <summary>
	/// Restores the stored hour and unlocks lights. forceNight is applied after forceDay, so it
	/// wins if both are set. Quality is clamped to 0 or above and cast directly to the sky's
	/// quality enums.
	/// </summary>
	public virtual void startWeather()
	{
		int num = MainVars.graphicsQuality;
		if (num < 0)
		{
			num = 0;
		}
		lightsLocked = false;
		if (TestVersion.forceDay)
		{
			MainVars.AirportData[MainVars.CurrentAirport].dayTime = 13.45f;
		}
		if (TestVersion.forceNight)
		{
			MainVars.AirportData[MainVars.CurrentAirport].dayTime = 1.27f;
		}
		dayManager.Cycle.Hour = MainVars.AirportData[MainVars.CurrentAirport].dayTime;
		setHour(dayManager.Cycle.Hour);
		dayManager.CloudQuality = (TOD_CloudQualityType)num;
		dayManager.MeshQuality = (TOD_MeshQualityType)num;
		dayManager.StarQuality = (TOD_StarQualityType)num;
	}

	public virtual void setClouds()
	{
		fogTime = 10000f;
		targetFogDens = rainFogDens;
		targetCloud = 1f;
		targetFog = 1f;
	}

	public virtual void clearClouds()
	{
		targetFogDens = UnityEngine.Random.Range(minFogDens, maxFogDens);
		fogTime = UnityEngine.Random.Range(120f, 560f);
		targetCloud = UnityEngine.Random.Range(0.2f, 0.5f);
		targetFog = 0f;
	}

	/// <summary>
	/// Fixes the sky at noon with no fog and no light maps. Because lightsLocked stops Update's
	/// easing, these values hold until startWeather.
	/// </summary>
	public virtual void clearLights()
	{
		lightsLocked = true;
		dayManager.Cycle.Hour = 12;
		RenderSettings.fogDensity = 0f;
		if (!RuntimeServices.EqualityOperator(materials, null))
		{
			for (int i = 0; i < Extensions.get_length(materials); i++)
			{
				materials[i].matObject.SetTexture("_LightMap", null);
			}
		}
	}

	public virtual void setWind(float direction, float speed)
	{
		dayAnim.WindDegrees = direction;
		dayAnim.WindSpeed = speed;
	}

	public virtual bool lightStatus()
	{
		return lightSwitch;
	}

	public virtual bool aircraftLights()
	{
		return aircraftLightSwitch;
	}

	/// <summary>
	/// Brightest ambient channel as a fraction: channels 102, 127.5 and 76.5 give 0.5.
	/// </summary>
	public virtual float smokeColor()
	{
		float num = lightRed;
		if (num < lightGreen)
		{
			num = lightGreen;
		}
		if (num < lightBlue)
		{
			num = lightBlue;
		}
		return num / 255f;
	}

	/// <summary>
	/// Airport lights turn on at brightness 0.52 or below, in rain, or with a fog target above
	/// 0.008. Aircraft lights turn on at 0.515 or below, so at 0.518 only airport lights are on.
	/// Handlers run only when a state changes.
	/// </summary>
	private void setDayLight()
	{
		if (!lightsLocked)
		{
			bool flag = false;
			bool flag2 = false;
			MainVars.AirportData[MainVars.CurrentAirport].dayTime = dayManager.Cycle.Hour;
			setHour(dayManager.Cycle.Hour);
			lightRed = RenderSettings.ambientLight.r * 255f;
			lightGreen = RenderSettings.ambientLight.g * 255f;
			lightBlue = RenderSettings.ambientLight.b * 255f;
			float num = smokeColor();
			if (num <= 0.52f || MainVars.isRaining || targetFogDens > 0.008f)
			{
				flag = true;
			}
			if (num <= 0.515f)
			{
				flag2 = true;
			}
			if (flag != lightSwitch)
			{
				if (flag)
				{
					lightsOn();
				}
				else
				{
					lightsOff();
				}
			}
			if (flag2 != aircraftLightSwitch)
			{
				if (flag2)
				{
					aircraftLightsOn();
				}
				else
				{
					aircraftLightsOff();
				}
			}
		}
	}

	private void lightsOn()
	{
		if (!lightsLocked)
		{
			lightSwitch = true;
			MainVars.AirportData[MainVars.CurrentAirport].weatherLights = 1;
			for (int i = 0; i < lightList.Length; i++)
			{
				lightList[i].SetActive(true);
			}
			for (int j = 0; j < invertLightList.Length; j++)
			{
				invertLightList[j].SetActive(false);
			}
			if (!RuntimeServices.EqualityOperator(materials, null))
			{
				string text = String.Empty;
				Texture texture = null;
				// A light map is reloaded only when the path differs from the previous material's,
				// so materials sharing a map should be listed next to each other.
				for (int k = 0; k < Extensions.get_length(materials); k++)
				{
					if (text != materials[k].lightMapPath)
					{
						texture = ResourceData.textureLoad(materials[k].lightMapPath);
					}
					materials[k].matObject.SetTexture("_LightMap", texture);
					text = materials[k].lightMapPath;
				}
			}
		}
	}

	private void lightsOff()
	{
		lightSwitch = false;
		for (int i = 0; i < lightList.Length; i++)
		{
			lightList[i].SetActive(false);
		}
		for (int j = 0; j < invertLightList.Length; j++)
		{
			invertLightList[j].SetActive(true);
		}
		if (!RuntimeServices.EqualityOperator(materials, null))
		{
			for (int k = 0; k < Extensions.get_length(materials); k++)
			{
				materials[k].matObject.SetTexture("_LightMap", null);
			}
		}
		MainVars.AirportData[MainVars.CurrentAirport].weatherLights = 0;
	}

	private void aircraftLightsOn()
	{
		aircraftLightSwitch = true;
		MainVars.AirportData[MainVars.CurrentAirport].aircraftLights = 1;
	}

	private void aircraftLightsOff()
	{
		aircraftLightSwitch = false;
		MainVars.AirportData[MainVars.CurrentAirport].aircraftLights = 0;
	}

	/// <summary>
	/// Formats fractional hours as HH:MM: 1.5 becomes "01:30".
	/// </summary>
	private void setHour(float hour)
	{
		float num = Mathf.Floor(hour);
		float num2 = Mathf.Floor((hour - num) * 60f);
		hourText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(num.ToString("00"), ":"), num2.ToString("00"));
	}

	public virtual void ambientPlay()
	{
		// Night sound plays at hour 4.3 or earlier and at 18.5 or later; day sound plays in
		// between.
		if (!(dayManager.Cycle.Hour > 4.3f) || !(dayManager.Cycle.Hour < 18.5f))
		{
			daySoundStop();
			nightSoundPlay();
		}
		else
		{
			nightSoundStop();
			daySoundPlay();
		}
	}

	public virtual void ambientStop()
	{
		daySoundStop();
		nightSoundStop();
	}

	private void daySoundPlay()
	{
		if (dayAmbient != null && !dayAmbient.isPlaying)
		{
			// Volume is set only when playback starts, not while a clip is already playing.
			dayAmbient.volume = 0.25f;
			dayAmbient.Play();
		}
	}

	private void daySoundStop()
	{
		if (dayAmbient != null && dayAmbient.isPlaying)
		{
			dayAmbient.Stop();
		}
	}

	private void nightSoundPlay()
	{
		if (nightAmbient != null && !nightAmbient.isPlaying)
		{
			nightAmbient.volume = 0.1f;
			nightAmbient.Play();
		}
	}

	private void nightSoundStop()
	{
		if (nightAmbient != null && nightAmbient.isPlaying)
		{
			nightAmbient.Stop();
		}
	}

	public virtual void Main()
	{
	}
}
