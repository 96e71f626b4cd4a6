/*
 * Drives one audio source from aircraft speed. setParams picks a curve entry by window position
 * and maps speed linearly onto volume, and onto pitch for non-engine sounds. It clamps the
 * results, then either stops the source or updates it and starts playback. setPlay and setStop
 * control the source directly.
 */
using UnityEngine;

[System.Serializable]
public class Engine2DList {
	public AudioSource audioSource;
	public bool isEngine;
	public bool isFixedPitch;
	public bool isOnTouch;
	public bool allAircraft = true;
	public int aircraftType;
	public Engine2DData[] soundData;

	public Engine2DList() {
	}

	public virtual void setParams(int acType, int wndPos, float acSpeed, float acPitch, float engFactor) {
		float acVolume = 0;
		float acFreq = 0;
		
		if (allAircraft || aircraftType == acType) {
			int tmpCount = wndPos;
			// A window position past the end of soundData uses the last entry.
			if (tmpCount >= soundData.Length) {
				tmpCount = soundData.Length - 1;
			}
			
			// volume set
			if (acSpeed <= soundData[tmpCount].volumeData.minSpeed) {
				acVolume = soundData[tmpCount].volumeData.minValue;
			}
			else if (acSpeed >= soundData[tmpCount].volumeData.maxSpeed) {
				acVolume = soundData[tmpCount].volumeData.maxValue;
			}
			else if ((soundData[tmpCount].volumeData.maxSpeed - soundData[tmpCount].volumeData.minSpeed) != 0) {
				// Linear interpolation between the curve endpoints: with minSpeed 100, maxSpeed
				// 200, minValue 0.2 and maxValue 1, a speed of 150 gives 0.2 + 50 * 0.8 / 100 =
				// 0.6.
				acVolume = soundData[tmpCount].volumeData.minValue + ((acSpeed - soundData[tmpCount].volumeData.minSpeed) * (soundData[tmpCount].volumeData.maxValue - soundData[tmpCount].volumeData.minValue) / (soundData[tmpCount].volumeData.maxSpeed - soundData[tmpCount].volumeData.minSpeed));
			}
			
			// Engine sounds scale volume by engFactor and take pitch from acPitch, or 1 when
			// fixed, instead of using the pitch curve.
			if (isEngine) {
				acVolume *= engFactor;
				
				if (isFixedPitch) {
					acFreq = 1;
				}
				else {
					acFreq = acPitch;
				}
			}
			else {
				// pitch set
				if (acSpeed <= soundData[tmpCount].pitchData.minSpeed) {
					acFreq = soundData[tmpCount].pitchData.minValue;
				}
				else if (acSpeed >= soundData[tmpCount].pitchData.maxSpeed) {
					acFreq = soundData[tmpCount].pitchData.maxValue;
				}
				else if ((soundData[tmpCount].pitchData.maxSpeed - soundData[tmpCount].pitchData.minSpeed) != 0) {
					acFreq = soundData[tmpCount].pitchData.minValue + ((acSpeed - soundData[tmpCount].pitchData.minSpeed) * (soundData[tmpCount].pitchData.maxValue - soundData[tmpCount].pitchData.minValue) / (soundData[tmpCount].pitchData.maxSpeed - soundData[tmpCount].pitchData.minSpeed));
				}
			}
			
			if (acVolume > 1) {
				acVolume = 1;
			}
			
			if (acVolume < 0) {
				acVolume = 0;
			}
			
			if (acFreq < 0) {
				acFreq = 0;
			}
		}
		
		// Also reached when the aircraft type filter skips the calculation, because both values
		// stay 0, so non-matching lists are silenced.
		if ((acFreq == 0) || (acVolume == 0)) {
			setStop();
		}
		else {
			audioSource.volume = acVolume;
			audioSource.pitch = acFreq;

			// On-touch sounds get their volume and pitch here but are left for setPlay to start.
			if (!audioSource.isPlaying && !isOnTouch) {
				audioSource.Play();
			}
		}
	}

	public virtual void setPlay() {
		audioSource.Play();
	}

	public virtual void setStop() {
		if (audioSource.isPlaying) {
			audioSource.Stop();
		}
	}
}
