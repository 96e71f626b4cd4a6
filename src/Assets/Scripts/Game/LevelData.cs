/*
 * Tracks level progress, misses and achievement progress, and pays coins through StoreManager.
 * AddAircraft counts each handled aircraft and banks its value, paying out when a countdown runs
 * out or when the level target is met, which raises the level and its targets. AddMissed counts
 * misses and sets LevelFail past the allowed limit. Per-game counters and flags feed
 * checkAchievements, and Clear resets them between games.
 */
using UnityEngine;

[System.Serializable]
public class LevelData {
	public int CurrentLevel;
	
	public int TotalAircraft;
	public int LevelAircraft;
	public int CurrentAircraft;
	public int CurrentMissed;
	
	public int MaxMissed;
	public int MaxAircraft;

	public int TotalNoMissed;

	public bool LevelAdd;
	public bool LevelFail;
	public bool FreeMissed;

	public int weatherState;
	public int weatherLights;
	public int aircraftLights;
	public float dayTime;

	public AchievementData[] achievementList;
	public bool haveEmergencies;
	
	/// <summary>
	/// Countdown of aircraft until the accumulated cash is paid; AddAircraft decrements it and
	/// refills it to 5.
	/// </summary>
	private int discardAircraft;
	/// <summary>
	/// Cash earned since the last payout, handed to StoreManager when the countdown ends, a level
	/// completes or a bonus is given.
	/// </summary>
	private float accumulatedCash;
	/// <summary>
	/// These per-game counters and flags are reset by Clear and read by checkAchievements.
	/// </summary>
	private int oneGameAircraft;
	private bool oneGameMissed;
	private bool oneGameDelay;
	private int oneGameLevel;
	private bool speedUp;

	/// <summary>
	/// Starts at level 1 at midday with a payout countdown of 3, which Clear replaces with 5.
	/// </summary>
	public LevelData() {
		CurrentLevel = 1;
		dayTime = 12.0f;
		discardAircraft = 3;
	}

	public virtual void DataReset() {
		CurrentLevel = 1;
		
		TotalAircraft = 0;
		LevelAircraft = 0;
		CurrentAircraft = 0;
		CurrentMissed = 0;
		
		// With CurrentLevel just set to 1, this gives 3 aircraft and 6 allowed misses.
		MaxAircraft = CurrentLevel * 3;
		MaxMissed = 7 - CurrentLevel;
		if (MaxMissed < 1) {
			MaxMissed = 1;
		}

		weatherState = 0;
		weatherLights = 0;
		dayTime = 12.0f;
		aircraftLights = 0;

		Clear();
	}

	/// <summary>
	/// Copies the given achievement list only while none is held and the global list exists. It
	/// then marks entries already completed in MainVars by matching id to androidID. Later calls
	/// act like plain Clear.
	/// </summary>
	public virtual void Clear(AchievementData[] achList) {
		if ((achievementList == null) && MainVars.AchievementList != null && achList != null) {
			achievementList = achList;
			for (int count = 0; count < MainVars.AchievementList.Length; count++) {
				if (MainVars.AchievementList[count].completed) {
					for (int countL = 0; countL < achievementList.Length; countL++) {
						string tmpID = achievementList[countL].androidID;
						if (MainVars.AchievementList[count].id == tmpID) {
							achievementList[countL].completed = true;
							// Stops at the first match, so a duplicate androidID after it stays
							// unmarked.
							break;
						}
					}
				}
			}
		}
		
		Clear();
	}

	public virtual void Clear() {
		// Targets scale with level: level 4 needs 12 aircraft and allows 3 misses, and from level
		// 6 on the allowance stays at 1.
		MaxAircraft = CurrentLevel * 3;
		MaxMissed = 7 - CurrentLevel;
		if (MaxMissed < 1) {
			MaxMissed = 1;
		}
		
		discardAircraft = 5;
		accumulatedCash = 0;
		CurrentAircraft = 0;
		oneGameAircraft = 0;
		oneGameLevel = 0;
		
		oneGameMissed = false;
		oneGameDelay = false;
		LevelAdd = false;
		LevelFail = false;
		speedUp = false;
	}

	/// <summary>
	/// Recomputes only the targets, leaving counters, cash and flags untouched.
	/// </summary>
	public virtual void Reset() {
		MaxAircraft = CurrentLevel * 3;
		MaxMissed = 7 - CurrentLevel;
		if (MaxMissed < 1) {
			MaxMissed = 1;
		}
	}

	public virtual void AddAircraft(float tValue, bool levelPass) {
		// Ignored once the level is completed or failed, until Clear resets those flags.
		if (!LevelAdd && !LevelFail) {
			MainVars.cloudBuffer = true;
			
			TotalAircraft++;
			// The no-miss streak stops counting at 100000.
			if (TotalNoMissed < 100000) {
				TotalNoMissed++;
			}
			
			CurrentAircraft++;
			oneGameAircraft++;
			accumulatedCash += tValue;
			// Progress is banked LevelAircraft plus the current batch: at level 2, with 4 banked
			// and 2 current, a passing aircraft completes the level. Without levelPass, aircraft
			// keep counting toward payouts instead.
			if ((LevelAircraft + CurrentAircraft >= MaxAircraft) && levelPass) {
				AddLevel();
			}
			else {
				discardAircraft--;
				
				// After Clear, every fifth aircraft pays the batch, moves CurrentAircraft into
				// LevelAircraft and saves.
				if (discardAircraft <= 0) {
					StoreManager.giveItem("currency_coins", accumulatedCash);
					LevelAircraft += CurrentAircraft;
					
					discardAircraft = 5;
					accumulatedCash = 0;
					CurrentAircraft = 0;
					saveVars();
				}
				
				// Checked only on this path because AddLevel runs its own check.
				checkAchievements();
			}
		}
	}
	
	/// <summary>
	/// Pays accumulated cash plus the bonus at once and banks the batch, whatever the countdown
	/// shows.
	/// </summary>
	public virtual void GiveBonus(float bonusCash) {
		StoreManager.giveItem("currency_coins", accumulatedCash + bonusCash);
		LevelAircraft += CurrentAircraft;
		
		discardAircraft = 5;
		accumulatedCash = 0;
		CurrentAircraft = 0;
		saveVars();
	}
	
	public virtual void AddMissed() {
		// Level 1 records no misses.
		if (!LevelFail && (CurrentLevel > 1)) {
			MainVars.cloudBuffer = true;
			CurrentMissed++;
			TotalNoMissed = 0;
			oneGameMissed = true;
			
			// The count is held at MaxMissed: with 3 allowed, the fourth miss keeps 3 and fails
			// the level.
			if (CurrentMissed > MaxMissed) {
				CurrentMissed = MaxMissed;
				LevelFail = true;
			}
			
			saveVars();
		}
	}

	/// <summary>
	/// Breaks the no-miss streak and the per-game no-miss flag without counting a miss.
	/// </summary>
	public virtual void resetNoMissed() {
		TotalNoMissed = 0;
		oneGameMissed = true;
	}

	public virtual void setSpeedUp() {
		speedUp = true;
	}

	public virtual void setDelay() {
		if (!oneGameDelay) {
			oneGameDelay = true;
		}
	}

	/// <summary>
	/// Clear runs first, so any cash not yet paid is zeroed before the global save.
	/// </summary>
	public virtual void SaveLevel() {
		Clear();
		MainVars.saveScore();
		MainVars.saveVars();
		MainVars.cloudSave();
	}

	private void saveVars() {
		MainVars.saveVars();
	}

	/// <summary>
	/// Sets LevelAdd, which blocks further AddAircraft calls until Clear.
	/// </summary>
	private void AddLevel() {
		MainVars.cloudBuffer = true;
		discardAircraft = 5;
		
		// The level stops rising at 90, but the 300-coin reward still applies.
		if (CurrentLevel < 90) {
			CurrentLevel++;
			oneGameLevel++;
		}
		
		accumulatedCash += 300;
		StoreManager.giveItem("currency_coins", accumulatedCash);
		
		MaxAircraft = CurrentLevel * 3;
		MaxMissed = 7 - CurrentLevel;
		if (MaxMissed < 1) {
			MaxMissed = 1;
		}
		
		accumulatedCash = 0;
		LevelAircraft = 0;
		CurrentAircraft = 0;
		CurrentMissed = 0;

		LevelAdd = true;

		checkAchievements();

		saveVars();
	}
	
	/// <summary>
	/// Walks unfinished achievements and applies the rule chosen by dataType. Type 0 reports
	/// percentage progress; the others unlock once a counter reaches maxValue: 1 the no-miss
	/// streak, 2 to 5 aircraft this game, and 6 levels this game. Type 3 also needs no speed-up,
	/// type 4 no delay, type 5 neither.
	/// </summary>
	private void checkAchievements() {
		if (achievementList != null) {
			for (int count = 0; count < achievementList.Length; count++) {
				if (!achievementList[count].completed) {
					float passValue = 0.0f;
					float currValue = 0.0f;
					
					string idStr = achievementList[count].androidID;
					int dataType = achievementList[count].dataType;
					
					if (dataType == 0) {
						currValue = TotalAircraft;
						
						if ((currValue >= achievementList[count].maxValue) || (achievementList[count].maxValue == 0)) {
							passValue = 100;
						}
						else {
							// Example: 45 total aircraft against a maxValue of 60 reports 75; a
							// maxValue of 0 counts as done.
							passValue = (currValue * 100) / achievementList[count].maxValue;
						}
						
						if (passValue >= 100) {
							passValue = 100;
						}
						
						if (passValue == 100) {
							achievementList[count].completed = true;
						}
						
						MainVars.setAchievementValue(idStr, passValue);
					}
					else if (dataType == 1) {
						if (TotalNoMissed >= achievementList[count].maxValue) {
							achievementList[count].completed = true;
							MainVars.unlockAchievement(idStr);
						}
					}
					else if (dataType == 2) {
						if (oneGameAircraft >= achievementList[count].maxValue) {
							achievementList[count].completed = true;
							MainVars.unlockAchievement(idStr);
						}
					}
					else if (dataType == 3) {
						if ((oneGameAircraft >= achievementList[count].maxValue) && !speedUp) {
							achievementList[count].completed = true;
							MainVars.unlockAchievement(idStr);
						}
					}
					else if (dataType == 4) {
						if ((oneGameAircraft >= achievementList[count].maxValue) && !oneGameDelay) {
							achievementList[count].completed = true;
							MainVars.unlockAchievement(idStr);
						}
					}
					else if (dataType == 5) {
						if ((oneGameAircraft >= achievementList[count].maxValue) && !oneGameDelay && !speedUp) {
							achievementList[count].completed = true;
							MainVars.unlockAchievement(idStr);
						}
					}
					else if (dataType == 6) {
						if (oneGameLevel >= achievementList[count].maxValue) {
							achievementList[count].completed = true;
							MainVars.unlockAchievement(idStr);
						}
					}
				}
			}
		}
	}
}
