/*
 * Simulates one engine's spinning parts, low and high detail models, sounds and smoke or fire
 * particles. setEngine must run first: it finds the child parts and sets maxGyro, the full
 * rotation speed in degrees per second. Until then maxGyro is 0 and isRunning reports true even at
 * rest. Each frame, Update turns the fan or rotors by the current rotation speed. While starting,
 * it raises the speed multiplicatively; while shutting down, it decays the speed. It swaps models
 * at half speed and publishes runFactor. EngineControl reads isRunning and isStarted to sequence
 * several engines.
 */
using UnityEngine;

[System.Serializable]
public class EngineData : MonoBehaviour
{
	public int maxRPM = 10000;
	public GameObject lowTexture;
	public GameObject hiTexture;
	public GameObject lowRotor;
	public GameObject hiRotor;
	public AudioSource runAudio;
	public AudioSource startAudio;
	public AudioSource shutAudio;
	public AudioSource blowAudio;
	public AudioSource reverseAudio;
	public AudioSource sparkAudio;
	public float speedFactor = 0.22f;
	public float runFactor;
	public float runPitch = 1f;
	private float maxGyro;
	private float rotation;
	private bool engineState;
	private ParticleSystem engineSmoke;
	private ParticleSystem engineFire;
	private GameObject engineFan;
	private GameObject mainRotor;
	private GameObject tailRotor;
	private float enginePos;
	private Animator engineReverse;
	private int currentTexture;
	private bool audioRun;
	private bool audioStart;
	private bool audioShut;
	private float playerDelay = 1f;
	private float minVolume;
	private float currentVolume = 1f;

	public virtual void Update()
	{
		if (!MainVars.GamePaused)
		{
			if (engineFan != null || mainRotor != null || tailRotor != null)
			{
				float tDelta = Time.deltaTime;
				// Volume is updated only while a fan or rotor exists, since all work here sits
				// under that check.
				volumeCheck();

				if (rotation > 0)
				{
					// The angle decreases, so parts turn in the negative direction; one full turn
					// is added or removed to wrap it.
					enginePos -= rotation * tDelta;
					if (enginePos < 0) enginePos += 360f;
					if (enginePos >= 360f) enginePos -= 360f;
					if (engineFan != null) engineFan.transform.localEulerAngles = new Vector3(0f, 0f, enginePos);
					if (mainRotor != null) mainRotor.transform.localEulerAngles = new Vector3(0f, enginePos, 0f);
					if (tailRotor != null) tailRotor.transform.localEulerAngles = new Vector3(enginePos, 0f, 0f);
				}
				// Check if starting up
				if (engineState == true && rotation < maxGyro)
				{
					// Growth of about 1+dt per frame is roughly exponential: from the start value
					// of 10 to the default full speed of 59760 takes about 9 seconds. The cap of 4
					// applies only to frames longer than 3 seconds.
					float tFactor = 1f + (1f * tDelta);
					if (tFactor > 4f) tFactor = 4f;
					rotation *= tFactor;
					if (rotation > maxGyro) rotation = maxGyro;
					// The running loop starts once the engine passes 70% of full speed; audioRun
					// stops it from restarting each frame.
					if (rotation > (maxGyro * 0.7f) && audioRun == false && runAudio != null)
					{
						audioRun = true;
						runAudio.Play();
					}
					if (audioStart == false && startAudio != null)
					{
						audioStart = true;
						startAudio.Play();
					}
				}
				// Check if shutting down
				else if (engineState == false && rotation > 0)
				{
					// Decays by about 0.5*dt per frame, so full speed falls to 10 in roughly 17
					// seconds. It then snaps to 0, which stops isStarted.
					float tFactor = 1f - (0.5f * tDelta);
					if (tFactor < 0.1f) tFactor = 0.1f;
					rotation *= tFactor;
					if (rotation < 10) rotation = 0;
					// The running loop and any smoke stop once speed drops below 80%.
					if (audioRun == true && runAudio != null && rotation < (maxGyro * 0.8f))
					{
						audioRun = false;
						runAudio.Stop();
						if (engineSmoke != null) engineSmoke.Stop();
					}
					if (audioShut == false && shutAudio != null)
					{
						audioShut = true;
						shutAudio.Play();
					}
				}
				// Check if hi/low texture needs to be changed
				if (currentTexture == 0 && rotation >= (maxGyro * 0.5f) || currentTexture == 1 && !(rotation >= (maxGyro * 0.5f)))
				{
					if (currentTexture == 0) currentTexture = 1;
					else currentTexture = 0;
					lowTexture.SetActive(currentTexture == 0);
					hiTexture.SetActive(currentTexture == 1);
					if (lowRotor != null) lowRotor.SetActive(currentTexture == 0);
					if (hiRotor != null) hiRotor.SetActive(currentTexture == 1);
				}
				// 0 at rest and 1 at full speed.
				runFactor = rotation / maxGyro;
			}
		}
	}

	public virtual void setEngine(bool engState)
	{
		getObjects();
		// Integer division happens first: 10000 RPM gives 10000/60 = 166, and 166*360 = 59760
		// degrees per second.
		maxGyro = (maxRPM / 60) * 360;
		audioRun = false;
		audioStart = false;
		audioShut = false;
		// Jumps straight to the final state with no spin-up or spin-down, for engines that start
		// already on or off.
		if (engState == true)
		{
			currentTexture = 1;
			lowTexture.SetActive(false);
			hiTexture.SetActive(true);
			if (lowRotor != null) lowRotor.SetActive(false);
			if (hiRotor != null) hiRotor.SetActive(true);
			// Marked as playing so the 70% check in Update does not start the loop again.
			audioRun = true;
			rotation = maxGyro;
			engineState = true;
			if (runAudio != null) runAudio.Play();
		}
		else
		{
			currentTexture = 0;
			lowTexture.SetActive(true);
			hiTexture.SetActive(false);
			if (lowRotor != null) lowRotor.SetActive(true);
			if (hiRotor != null) hiRotor.SetActive(false);
			rotation = 0;
			engineState = false;
		}
	}

	public virtual void ShutdownEngine()
	{
		engineState = false;
		audioStart = false;
		audioShut = false;
	}

	public virtual void StartEngine()
	{
		engineState = true;
		audioRun = false;
		audioStart = false;
		audioShut = false;
		// The start value is nonzero because spin-up multiplies the speed, so a speed of 0 would
		// never grow.
		rotation = 10;
	}

	public virtual void SetReverse()
	{
		if (reverseAudio != null) reverseAudio.Play();
		if (engineReverse != null) engineReverse.SetTrigger("Open");
	}

	public virtual void BlowEngine()
	{
		if (engineSmoke != null) engineSmoke.Play();
		if (blowAudio != null) blowAudio.Play();
	}

	public virtual void FireEngine()
	{
		if (engineFire != null) engineFire.Play();
	}

	public virtual void SoundStop()
	{
		if (runAudio != null) runAudio.Stop();
		if (startAudio != null) startAudio.Stop();
		if (blowAudio != null) blowAudio.Stop();
		if (reverseAudio != null) reverseAudio.Stop();
	}

	public virtual bool isRunning()
	{
		// True only once speed has been clamped to exactly maxGyro, so it turns false on the first
		// frame of a shutdown.
		return rotation >= maxGyro && true;
	}

	public virtual bool isStarted()
	{
		return rotation > 0 && true;
	}

	public virtual void setSpeed(float tSpd)
	{
		// Pitch grows with speed: at speed 5 with speedFactor 0.22, pitch is 1 + 5*0.055 = 1.275.
		runPitch = (1f + (tSpd * (speedFactor / 4)));
		if (runAudio != null && speedFactor > 0) runAudio.pitch = runPitch;
	}

	public virtual void sparkPlay()
	{
		if (sparkAudio != null) sparkAudio.Play();
	}

	public virtual void sparkStop()
	{
		if (sparkAudio != null) sparkAudio.Stop();
	}

	// Get Aircraft Parts
	private void getObjects()
	{
		// Runs on every setEngine call, so parts are looked up again each time.
		getFan();
		getRotor();
		getSmoke();
		getReverse();
	}

	private void getRotor()
	{
		Component mainCheck = transform.FindChild("MainRotor");
		Component tailCheck = transform.FindChild("TailRotor");
		if (mainCheck != null) mainRotor = mainCheck.gameObject;
		if (tailCheck != null) tailRotor = tailCheck.gameObject;
	}

	private void getFan()
	{
		Component fanCheck = transform.FindChild("Fan");
		if (fanCheck != null) engineFan = fanCheck.gameObject;
	}

	private void getSmoke()
	{
		Component smokeCheck = transform.FindChild("Smoke");
		if (smokeCheck != null)
		{
			Component smoke1 = (smokeCheck.gameObject.transform.FindChild("EngineSmoke"));
			Component smoke2 = (smokeCheck.gameObject.transform.FindChild("EngineFire"));
			if (smoke1 != null) engineSmoke = (smoke1.gameObject.GetComponent<ParticleSystem>());
			if (smoke2 != null) engineFire = (smoke2.gameObject.GetComponent<ParticleSystem>());
		}
	}

	private void getReverse()
	{
		Component doorCheck = transform.FindChild("Reverse");
		if (doorCheck != null) engineReverse = doorCheck.GetComponent<Animator>();
	}

	private void volumeCheck()
	{
		float tMin = 1;
		// Uses minVolume while MainVars.isLoud is set and full volume otherwise, and writes to the
		// sources only when that value changes.
		if (MainVars.isLoud) tMin = minVolume;
		if (tMin != currentVolume)
		{
			currentVolume = tMin;
			if (runAudio != null) runAudio.volume = currentVolume;
			if (startAudio != null) startAudio.volume = currentVolume;
			if (shutAudio != null) shutAudio.volume = currentVolume;
			if (reverseAudio != null) reverseAudio.volume = currentVolume;
			if (sparkAudio != null) sparkAudio.volume = currentVolume;
		}
	}
	public virtual void Main() {
	}
}
