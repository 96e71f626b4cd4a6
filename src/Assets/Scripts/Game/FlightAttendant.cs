/*
 * Plays crew announcements and ambient cabin sounds for flight events. Each voice method runs only
 * when crew voices are enabled in MainVars and passes a clip name to playVoice, which swaps the
 * clip on this object's AudioSource. Spark and belly sounds ignore that setting and play through
 * an AudioSource on a child named Ambient.
 */
using UnityEngine;

[System.Serializable]
public class FlightAttendant : UnityEngine.MonoBehaviour {

	public FlightAttendant() {
	}

	public virtual void playDoors() {
		if (MainVars.crewVoices) {
			playVoice("doors");
		}
	}

	public virtual void playInGate() {
		if (MainVars.crewVoices) {
			playVoice("stop");
		}
	}

	public virtual void playOutGate() {
		if (MainVars.crewVoices) {
			playVoice("pushback");
		}
	}

	public virtual void playDepart() {
		if (MainVars.crewVoices) {
			playVoice("depart");
		}
	}

	public virtual void playArrive(bool isAborted) {
		if (MainVars.crewVoices) {
			if (isAborted) {
				playVoice("abort");
			}
			else {
				playVoice("arrive");
			}
		}
	}

	public virtual void playFail() {
		if (MainVars.crewVoices) {
			playVoice("fail");
		}
	}

	public virtual void playSparks() {
		playAmbient("internal spark");
	}

	public virtual void playBelly() {
		playAmbient("belly");
	}

	private void playVoice(string voiceName) {
		AudioSource vSource = GetComponent<AudioSource>();
		if (vSource != null) {
			// Stopping first cuts off any announcement still playing, so the new clip starts from
			// its beginning.
			vSource.Stop();
			vSource.clip = ResourceData.audioLoad("Voices/Crew/" + voiceName);
			vSource.Play();
		}
	}

	private void playAmbient(string ambientName) {
		// Without an Ambient child or an AudioSource on it, the call does nothing.
		Transform ambTransform = transform.FindChild("Ambient");
		if (ambTransform != null) {
			GameObject ambObject = ambTransform.gameObject;
			AudioSource ambSource = ambObject.GetComponent<AudioSource>();
			if (ambSource != null) {
				ambSource.Stop();
				ambSource.clip = ResourceData.audioLoad("Voices/Crew/" + ambientName);
				ambSource.Play();
			}
		}
	}
}
