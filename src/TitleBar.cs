/*
 * Refreshes the header from the current airport's LevelData and the store cash. It shows the
 * landing count, missed count, cash, level number, two progress bars and a level shield image, and
 * writes the same value into every entry of each text array. The shield is reloaded only when the
 * level changes, and the cash sound plays when cash rose since the previous call.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TitleBar : MonoBehaviour {
	public Text[] landingText;
	public Text[] missedText;
	public Text[] coinsText;
	public Text[] levelText;
	public Image levelImage;
	public RectTransform scaleGreen;
	public RectTransform scaleYellow;
	public AudioSource cashSound;
	private float lastLevel;
	private float lastCash;
	/// <summary>
	/// lastLevel starts at -9999, so the first call reloads the shield unless the level equals that
	/// value.
	/// </summary>
	public TitleBar() { this.lastLevel = -9999f; }

	public virtual void setValues() {
		// This overload always allows the cash sound.
		setValues(true);
	}

	public virtual void setValues(bool playSound) {
		// Nothing is updated, texts and shield included, unless both bar transforms are assigned.
		if ((scaleGreen != null) && (scaleYellow != null)) {
			float coins = StoreManager.getCash();
			LevelData lData = MainVars.AirportData[MainVars.CurrentAirport];
			float xGreen = 0;
			float xYellow = 0;
			int aCurrent = 0;
			// Each bar is a fraction of MaxAircraft: green is LevelAircraft/Max and yellow adds
			// CurrentAircraft. For example, 3 level, 2 current and max 10 give 0.3 and 0.5. With
			// MaxAircraft 0, both bars stay at 0 and no division happens.
			if (lData.MaxAircraft > 0) {
				float lv = (lData.LevelAircraft);
				float cw = (lData.LevelAircraft + lData.CurrentAircraft);
				float ac = (lData.MaxAircraft);
				xGreen = lv / ac;
				xYellow = cw / ac;
			}
			aCurrent = 0;
			while (aCurrent < ( Extensions.get_length(landingText))) {
				landingText[aCurrent].text = (lData.TotalAircraft).ToString("0");
				aCurrent++;
			}
			aCurrent = 0;
			while (aCurrent < ( Extensions.get_length(missedText))) {
				// Missed counts appear only above level 1; level 1 and below show placeholders.
				if (lData.CurrentLevel > 1) missedText[aCurrent].text = (lData.CurrentMissed).ToString("0") + "/" + (lData.MaxMissed).ToString("0");
				else missedText[aCurrent].text = "--/--";
				aCurrent++;
			}
			aCurrent = 0;
			while (aCurrent < ( Extensions.get_length(coinsText))) {
				coinsText[aCurrent].text = coins.ToString("0");
				aCurrent++;
			}
			aCurrent = 0;
			while (aCurrent < ( Extensions.get_length(levelText))) {
				levelText[aCurrent].text = (lData.CurrentLevel).ToString("0");
				aCurrent++;
			}
			scaleGreen.localScale = new Vector3(xGreen, 1, 1);
			scaleYellow.localScale = new Vector3(xYellow, 1, 1);
			if (lData.CurrentLevel != this.lastLevel && levelImage != null) {
				this.lastLevel = lData.CurrentLevel;
				// One shield per ten levels, capped at 9: level 37 loads Level3 and level 120
				// loads Level9.
				float aux = Mathf.Floor(this.lastLevel / 10);
				if (aux > 9) aux = 9;
				Texture2D myTexture = ResourceData.texture2DLoad("Menus/Shields/Level" + aux.ToString("0"));
				levelImage.sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f), 100f);
			}
			// lastCash is updated even when the sound is suppressed, so a later call does not
			// replay it for the same increase. Because lastCash starts at 0, the first call can
			// play the sound if cash is positive.
			if (lastCash < coins) {
				if (playSound && cashSound != null) cashSound.Play();
			}
			this.lastCash = coins;
		}
	}

	public virtual void Main() {}

}
