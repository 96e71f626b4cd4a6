/*
 * Loads, saves and syncs the game's progress and settings, and connects to Google Play Game
 * Services, Game Center style achievements and Facebook, all through static members. readVars runs
 * once at startup: it fills the nine per-airport LevelData entries from either a legacy binary
 * file or ZPlayerPrefs, then starts the cloud client. saveVars writes everything back under
 * "UATC.setup." keys. setStringData and readStringData turn progress and owned products into a
 * shifted, semicolon-separated string used both locally and as the cloud save body. readStringData
 * only raises progress, so merging a remote copy never lowers local counts.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using System.Text;

using CodeStage.AntiCheat.Detectors; 
using GooglePlayGames.BasicApi.SavedGame;

using Facebook.Unity;

[System.Serializable]
public class MainVars : MonoBehaviour {

/// <summary>
/// Set by readVars; cloudLogin and cloudSync do nothing until it is true.
/// </summary>
public static bool started = false;

/// <summary>
/// One entry per airport, indexed by CurrentAirport. The array has slots but no objects until
/// readVars creates them, so dataReset and saveVars need readVars to have run first.
/// </summary>
public static LevelData[] AirportData = new LevelData[9];

/// <summary>
/// 0 selects English, 1 Portuguese and 2 Spanish in correctString; any other value falls back to
/// English.
/// </summary>
public static int lngCode = 0;
public static int CurrentAirport = 0;
/// <summary>
/// Persisted as "UATC.setup.lastairport"; readVars copies it into CurrentAirport after loading.
/// </summary>
public static int SavedAirport = 0;

/////////////////////////////////////////

public static float masterVolume = 1f;

/////////////////////////////////////////

public static int graphicsQuality = 2; // 2
public static bool showAirports = true;

/////////////////////////////////////////
  
public static bool InputLocked = false;
public static bool WindowLocked = false;
public static bool GamePaused = false;
public static bool PauseAll = false;

/////////////////////////////////////////

public static int graphicsSync = 0;

public static bool densityCatering = true;
public static bool densityBaggage = true;
public static bool densityCargo = true;
public static int densityStatic, densityTraffic, densityATC, densityPax;
public static bool densityDirector;

/////////////////////////////////////////

public static bool pilotVoices = true;
public static bool pilotSubtitles = true;
public static bool crewVoices = true;

/////////////////////////////////////////  

public static bool controlNear = true;
public static bool controlZoom = true;

public static bool control3x = true;
public static bool control3xCalls = true;

/////////////////////////////////////////

public static bool useCloud = true;
public static int emergencyRate = 0;

/////////////////////////////////////////

private static String[] GC_Leaderboards = new String[9];

public static int CurrentPage = 0;

public static IAchievement[] AchievementList;

/// <summary>
/// Must be true, along with login, before cloudSync opens the cloud save.
/// </summary>
public static bool GameCenterStart = false;

/////////////////////////////////////////

public static bool reverseCommand = false;

public static bool isRaining = false;
public static bool isLoud = false;
/// <summary>
/// Persisted as "UATC.setup.player"; while true, cash is saved and migrated as zero.
/// </summary>
public static bool isCorrupted = false;

public static bool trafficStop = false;

/// <summary>
/// Lets the next cloudSave through once; cloudSave clears it after opening the save, and dataReset
/// sets it again.
/// </summary>
public static bool cloudBuffer = true;

/// <summary>
/// Starts as a random value from readVars and is then overwritten by the saved value on the prefs
/// path.
/// </summary>
public static float collapseTime = 0;

/////////////////////////////////////////

private static bool GC_isLogging = false;
/// <summary>
/// Action to run after a login started by cloudLogin succeeds: 0 none, 1 leaderboard, 2
/// achievements.
/// </summary>
private static int GC_PostFunc = 0;

/// <summary>
/// Re-entry guard for readStringData, held while one string is being merged.
/// </summary>
private static bool isSync = false;

/// <summary>
/// Save format version. It is written on every saveVars, and a load whose stored version differs
/// triggers the cash and product migration and skips restoring weather.
/// </summary>
private static int compilation = 25;

/// <summary>
/// Calls DataReset on every airport, saves locally, then forces a cloud upload by setting
/// cloudBuffer first, since cloudSave skips the upload while the buffer flag is false.
/// </summary>
public static void dataReset() {
  cloudBuffer = true;
  for (var A=0; A<AirportData.Length; A++) AirportData[A].DataReset();
  saveVars();
  cloudSave(false);
}

/// <summary>
/// Startup loader: chooses a language from the system, creates the airport entries, loads from the
/// legacy file if present (then migrates it to prefs) or else from ZPlayerPrefs, fills leaderboard
/// ids and starts Play Games.
/// </summary>
public static void readVars() {

  // Opened before loading because both branches below query cash and grant items through
  // StoreManager.
  StoreManager.storeOpen();


  // Only a default. The prefs branch later replaces it with the saved "UATC.setup.language" if one
  // exists.
  if (Application.systemLanguage == SystemLanguage.Portuguese) lngCode = 1;
  else if (Application.systemLanguage == SystemLanguage.Spanish) lngCode = 2;
  
  started = true;
  
/////////////////////////////////////////  

  for (var A=0; A<AirportData.Length; A++) {
    
    AirportData[A] = new LevelData();
    // Airports at indexes 7 and 8 are the ones flagged for emergencies.
    AirportData[A].haveEmergencies = (A == 7 || A == 8 || A == 9);
  
  }
  
  float savedCash = 0;
  int loadCompilation = 0;
      
  String fl = "1A20D0C8D1EF000";
      
  // The int overload of Random.Range excludes its maximum, so this gives a whole number from 400
  // to 899.
  collapseTime = UnityEngine.Random.Range(400, 900);    
  
  // The legacy binary file takes priority; once read, it is deleted and its contents are resaved
  // to prefs, so later starts take the else branch.
  if (checkFile(fl)) {
  
    BinaryFile f = new BinaryFile(fl);
    
    int btmp = 0;
    int idtmp = 0;    
    int Sz = 0;
 
    if (f.fileOk()) {
       
        // The file opens with a byte count whose bytes are read and discarded to reach the version
        // word.
        btmp = (int)f.readDWord();
        
        for (Sz=0; Sz<btmp; Sz++) idtmp = f.readByte();      
    
        // The file's format version. Fields are read conditionally on it: the reverse flag from
        // version 1, and cash and products from version 2.
        loadCompilation = f.readWord();
   
        if (loadCompilation >= 1) reverseCommand = (f.readByte() > 0);    
      
        // Number of airport records. Each one is an id word, which is discarded, followed by five
        // progress words.
        btmp = (int)f.readDWord();
    
        for (Sz=0; Sz<btmp; Sz++) {
          idtmp = f.readWord();

          AirportData[Sz].CurrentLevel = f.readWord();
          AirportData[Sz].TotalAircraft = f.readWord();
          AirportData[Sz].LevelAircraft = f.readWord();
          AirportData[Sz].CurrentMissed = f.readWord();
          AirportData[Sz].TotalNoMissed = f.readWord();
          
          // Clear is called after the stored counts are assigned, on each airport loaded.
          AirportData[Sz].Clear();
        }
      
       
        // A value of exactly 1 marks the save as corrupted; any other byte clears the flag.
        idtmp = f.readByte();
      
        isCorrupted = idtmp == 1;
      
        SavedAirport = f.readWord();
      
        CurrentAirport = SavedAirport;
        
        // Cash and the product string only exist in version 2 or later files. The string is read
        // as a length word followed by that many characters.
        if (loadCompilation >= 2) {        
          savedCash = f.readDWord();          
          int bstmp = f.readWord();          
          String lastproducts = f.readFixedString(bstmp);    

          // A corrupted save carries over no cash.
          if (isCorrupted) savedCash = 0;
  
          ////////////////////////////////////
          ////////////////////////////////////
          
          // Conversion KEY/STORE
          
          if (loadCompilation != compilation) {
            // Coins are granted only when the store holds no cash yet, so running the migration
            // again does not add the amount twice.
            if (StoreManager.getCash() == 0) 
            StoreManager.giveItem("currency_coins", savedCash); 
            
            // Merges the legacy product and progress string using the same rules as a cloud load.
            readStringData(lastproducts);
          }
        }
                
        f.Close();      
      
      

       // Legacy settings live in plain PlayerPrefs under short keys, while the prefs branch reads
       // the "UATC.setup." keys through ZPlayerPrefs.
       if (PlayerPrefs.HasKey("graphicsquality")) graphicsQuality = PlayerPrefs.GetInt("graphicsquality");
       if (PlayerPrefs.HasKey("crewvoice")) crewVoices = PlayerPrefs.GetInt("crewvoice") == 1;
       if (PlayerPrefs.HasKey("pilotvoice")) pilotVoices = PlayerPrefs.GetInt("pilotvoice") == 1;
       if (PlayerPrefs.HasKey("pilotsubtitle")) pilotSubtitles = PlayerPrefs.GetInt("pilotsubtitle") == 1;
       if (PlayerPrefs.HasKey("mastervolume")) masterVolume = PlayerPrefs.GetFloat("mastervolume");
       if (PlayerPrefs.HasKey("densitycattering")) densityCatering = PlayerPrefs.GetInt("densitycattering") == 1;
       if (PlayerPrefs.HasKey("densitybaggage")) densityBaggage = PlayerPrefs.GetInt("densitybaggage") == 1;
       if (PlayerPrefs.HasKey("densitycargo")) densityCargo = PlayerPrefs.GetInt("densitycargo") == 1;


       if (PlayerPrefs.HasKey("controlnear")) controlNear = PlayerPrefs.GetInt("controlnear") == 1;
       if (PlayerPrefs.HasKey("controlzoom")) controlZoom = PlayerPrefs.GetInt("controlzoom") == 1;
       if (PlayerPrefs.HasKey("control3x")) control3x = PlayerPrefs.GetInt("control3x") == 1;
       if (PlayerPrefs.HasKey("control3xcalls")) control3xCalls = PlayerPrefs.GetInt("control3xcalls") == 1;
    
      
        // Per-airport weather and time of day are restored only when the file's version equals the
        // current one.
        if (loadCompilation == compilation) {
   
    
          for (Sz=0; Sz<AirportData.Length; Sz++) {
      
            if (PlayerPrefs.HasKey("weatherstate"+Sz.ToString("0"))) AirportData[Sz].weatherState = PlayerPrefs.GetInt("weatherstate"+Sz.ToString("0")); 
            if (PlayerPrefs.HasKey("weatherlights"+Sz.ToString("0"))) AirportData[Sz].weatherLights = PlayerPrefs.GetInt("weatherlights"+Sz.ToString("0")); 
            if (PlayerPrefs.HasKey("daytime"+Sz.ToString("0"))) AirportData[Sz].dayTime = PlayerPrefs.GetFloat("daytime"+Sz.ToString("0")); 
            if (PlayerPrefs.HasKey("weatheraircraft"+Sz.ToString("0"))) AirportData[Sz].aircraftLights = PlayerPrefs.GetInt("weatheraircraft"+Sz.ToString("0")); 
            
          }

        }
      
    }    
      

    
/////////////////////////////////////////


    deleteFile(fl);
    // Writes everything just loaded to the new keys, including the current compilation value,
    // completing the migration.
    saveVars();
    
/////////////////////////////////////////

  } else {
    
    
    // With no stored version, loadCompilation stays 0, which differs from compilation, so a fresh
    // install runs the migration block below.
    if (ZPlayerPrefs.HasKey("UATC.setup.compilation")) loadCompilation = ZPlayerPrefs.GetInt("UATC.setup.compilation");    

    
    
    
/////////////////////////////////////////

       for (var a=0; a<AirportData.Length; a++) {
          // Each progress key is read only if present, so missing keys keep the defaults of the
          // new LevelData.
          if (ZPlayerPrefs.HasKey("UATC.setup.level"+a.ToString("0")+".current")) AirportData[a].CurrentLevel = ZPlayerPrefs.GetInt("UATC.setup.level"+a.ToString("0")+".current"); 
          if (ZPlayerPrefs.HasKey("UATC.setup.level"+a.ToString("0")+".totalaircraft")) AirportData[a].TotalAircraft = ZPlayerPrefs.GetInt("UATC.setup.level"+a.ToString("0")+".totalaircraft"); 
          if (ZPlayerPrefs.HasKey("UATC.setup.level"+a.ToString("0")+".levelaircraft")) AirportData[a].LevelAircraft = ZPlayerPrefs.GetInt("UATC.setup.level"+a.ToString("0")+".levelaircraft");
          if (ZPlayerPrefs.HasKey("UATC.setup.level"+a.ToString("0")+".currentmissed")) AirportData[a].CurrentMissed = ZPlayerPrefs.GetInt("UATC.setup.level"+a.ToString("0")+".currentmissed"); 
          if (ZPlayerPrefs.HasKey("UATC.setup.level"+a.ToString("0")+".totalnomissed")) AirportData[a].TotalNoMissed = ZPlayerPrefs.GetInt("UATC.setup.level"+a.ToString("0")+".totalnomissed");   
          AirportData[a].Clear();
       }

/////////////////////////////////////////

       if (ZPlayerPrefs.HasKey("UATC.setup.graphicsquality")) graphicsQuality = ZPlayerPrefs.GetInt("UATC.setup.graphicsquality");
       if (ZPlayerPrefs.HasKey("UATC.setup.graphicssync")) graphicsSync = ZPlayerPrefs.GetInt("UATC.setup.graphicssync");
       if (ZPlayerPrefs.HasKey("UATC.setup.crewvoice")) crewVoices = ZPlayerPrefs.GetBool("UATC.setup.crewvoice");
       if (ZPlayerPrefs.HasKey("UATC.setup.pilotvoice")) pilotVoices = ZPlayerPrefs.GetBool("UATC.setup.pilotvoice");
       if (ZPlayerPrefs.HasKey("UATC.setup.pilotsubtitle")) pilotSubtitles = ZPlayerPrefs.GetBool("UATC.setup.pilotsubtitle");
       if (ZPlayerPrefs.HasKey("UATC.setup.mastervolume")) masterVolume = ZPlayerPrefs.GetFloat("UATC.setup.mastervolume");
       if (ZPlayerPrefs.HasKey("UATC.setup.densitycatering")) densityCatering = ZPlayerPrefs.GetBool("UATC.setup.densitycatering");
       if (ZPlayerPrefs.HasKey("UATC.setup.densitybaggage")) densityBaggage = ZPlayerPrefs.GetBool("UATC.setup.densitybaggage");       
       if (ZPlayerPrefs.HasKey("UATC.setup.densitycargo")) densityCargo = ZPlayerPrefs.GetBool("UATC.setup.densitycargo");
       
       if (ZPlayerPrefs.HasKey("UATC.setup.controlnear")) controlNear = ZPlayerPrefs.GetBool("UATC.setup.controlnear");
       if (ZPlayerPrefs.HasKey("UATC.setup.controlzoom")) controlZoom = ZPlayerPrefs.GetBool("UATC.setup.controlzoom");
       
       if (ZPlayerPrefs.HasKey("UATC.setup.control3x")) control3x = ZPlayerPrefs.GetBool("UATC.setup.control3x");
       if (ZPlayerPrefs.HasKey("UATC.setup.control3xcalls")) control3xCalls = ZPlayerPrefs.GetBool("UATC.setup.control3xcalls");       
       
       if (ZPlayerPrefs.HasKey("UATC.setup.showairports")) showAirports = ZPlayerPrefs.GetBool("UATC.setup.showairports");
             
       if (ZPlayerPrefs.HasKey("UATC.setup.emergencyrate")) emergencyRate = ZPlayerPrefs.GetInt("UATC.setup.emergencyrate");
    
       // A saved language overrides the system-language choice made earlier.
       if (ZPlayerPrefs.HasKey("UATC.setup.language")) lngCode = ZPlayerPrefs.GetInt("UATC.setup.language");   
    
       // Overrides the random collapse time with the persisted one.
       if (ZPlayerPrefs.HasKey("UATC.setup.collapsetime")) collapseTime = ZPlayerPrefs.GetFloat("UATC.setup.collapsetime");       
    
       // Same version check as the legacy branch: weather survives only a same-version load.
       if (loadCompilation == compilation) {
       
         for (var Sz=0; Sz<AirportData.Length; Sz++) {
      
           if (ZPlayerPrefs.HasKey("UATC.setup.weatherstate"+Sz.ToString("0"))) AirportData[Sz].weatherState = ZPlayerPrefs.GetInt("UATC.setup.weatherstate"+Sz.ToString("0")); 
           if (ZPlayerPrefs.HasKey("UATC.setup.weatherlights"+Sz.ToString("0"))) AirportData[Sz].weatherLights = ZPlayerPrefs.GetInt("UATC.setup.weatherlights"+Sz.ToString("0")); 
           if (ZPlayerPrefs.HasKey("UATC.setup.daytime"+Sz.ToString("0"))) AirportData[Sz].dayTime = ZPlayerPrefs.GetFloat("UATC.setup.daytime"+Sz.ToString("0")); 
           if (ZPlayerPrefs.HasKey("UATC.setup.weatheraircraft"+Sz.ToString("0"))) AirportData[Sz].aircraftLights = ZPlayerPrefs.GetInt("UATC.setup.weatheraircraft"+Sz.ToString("0")); 
       
         }
       }
       
       if (ZPlayerPrefs.HasKey("UATC.setup.player")) isCorrupted = ZPlayerPrefs.GetBool("UATC.setup.player");
       if (ZPlayerPrefs.HasKey("UATC.setup.reverse")) reverseCommand = ZPlayerPrefs.GetBool("UATC.setup.reverse");
       
       if (ZPlayerPrefs.HasKey("UATC.setup.lastairport")) SavedAirport = ZPlayerPrefs.GetInt("UATC.setup.lastairport");
       
       // Migration from an older or missing version. Cash comes from "UATC.setup.score" and
       // products and progress from "UATC.code". The block is skipped when the save is marked
       // corrupted.
       if (loadCompilation != compilation && !isCorrupted) {
      
          ////////////////////////////////////
          ////////////////////////////////////

          if (ZPlayerPrefs.HasKey("UATC.setup.score")) savedCash = ZPlayerPrefs.GetFloat("UATC.setup.score");          
 
          ////////////////////////////////////

          if (StoreManager.getCash() == 0) 
          StoreManager.giveItem("currency_coins", savedCash); 
          
          // "UATC.code" is a plain PlayerPrefs key holding the shifted string written by saveVars.
          if (PlayerPrefs.HasKey("UATC.code")) readStringData(PlayerPrefs.GetString("UATC.code"));
  
          // Saving stamps the current compilation, so this migration runs at most once per version
          // change.
          saveVars();
       }
       
       // Done after all reads, so the active airport matches the persisted one on both load paths.
       CurrentAirport = SavedAirport;
    
  }


  
/////////////////////////////////////////  

  
  GC_Leaderboards[0] = "LEADERBOARD_ID_0"; // LAJES

  GC_Leaderboards[1] = "LEADERBOARD_ID_1"; // RYAN
  GC_Leaderboards[2] = "LEADERBOARD_ID_2"; // HEATHROW
  GC_Leaderboards[3] = "LEADERBOARD_ID_3"; // LFK
  GC_Leaderboards[4] = "LEADERBOARD_ID_4"; // CDG
  GC_Leaderboards[5] = "LEADERBOARD_ID_5"; // LAX
  GC_Leaderboards[6] = "LEADERBOARD_ID_6"; // SBGR
  GC_Leaderboards[7] = "LEADERBOARD_ID_7"; // N_YORK
  GC_Leaderboards[8] = "LEADERBOARD_ID_8"; // GUARULHOS
   
  // Flushes preference writes made above, including those from saveVars on the migration paths.
  PlayerPrefs.Save();

  // Starts Play Games last, once started is set and the leaderboard ids exist.
  cloudStart();
}

/// <summary>
/// Writes all progress, settings and weather. It also refreshes "UATC.code" from setStringData, so
/// cash, products and progress stay consistent with one another.
/// </summary>
public static void saveVars() {

    int q = 0;
  
    // Stamping the current version here is what stops readVars from migrating again on the next
    // start.
    ZPlayerPrefs.SetInt("UATC.setup.compilation", compilation);
    ZPlayerPrefs.SetInt("UATC.setup.lastairport", SavedAirport);
    
       for (q=0; q<AirportData.Length; q++) {
          ZPlayerPrefs.SetInt("UATC.setup.level"+q.ToString("0")+".current", AirportData[q].CurrentLevel);
          ZPlayerPrefs.SetInt("UATC.setup.level"+q.ToString("0")+".totalaircraft", AirportData[q].TotalAircraft);
          ZPlayerPrefs.SetInt("UATC.setup.level"+q.ToString("0")+".levelaircraft", AirportData[q].LevelAircraft);
          ZPlayerPrefs.SetInt("UATC.setup.level"+q.ToString("0")+".currentmissed", AirportData[q].CurrentMissed);
          ZPlayerPrefs.SetInt("UATC.setup.level"+q.ToString("0")+".totalnomissed", AirportData[q].TotalNoMissed);
       }

    ZPlayerPrefs.SetBool("UATC.setup.player", isCorrupted);
    
    // While corrupted, a score of 0 is stored instead of the store's cash.
    if (isCorrupted) ZPlayerPrefs.SetFloat("UATC.setup.score", 0); 
      else ZPlayerPrefs.SetFloat("UATC.setup.score", StoreManager.getCash());
      
    PlayerPrefs.SetString("UATC.code", setStringData());
    
    ZPlayerPrefs.SetFloat("UATC.setup.mastervolume", masterVolume);
    
    
    ZPlayerPrefs.SetInt("UATC.setup.graphicsquality", graphicsQuality);
    ZPlayerPrefs.SetInt("UATC.setup.graphicssync", graphicsSync);
    ZPlayerPrefs.SetBool("UATC.setup.reverse", reverseCommand);
    ZPlayerPrefs.SetBool("UATC.setup.crewvoice", crewVoices);
    ZPlayerPrefs.SetBool("UATC.setup.pilotvoice", pilotVoices);
    ZPlayerPrefs.SetBool("UATC.setup.pilotsubtitle", pilotSubtitles);
    ZPlayerPrefs.SetBool("UATC.setup.densitycatering", densityCatering);
    ZPlayerPrefs.SetBool("UATC.setup.densitybaggage", densityBaggage);
    ZPlayerPrefs.SetBool("UATC.setup.densitycargo", densityCargo);
    ZPlayerPrefs.SetBool("UATC.setup.controlnear", controlNear);
    ZPlayerPrefs.SetBool("UATC.setup.controlzoom", controlZoom);
    ZPlayerPrefs.SetBool("UATC.setup.control3x", control3x);
    ZPlayerPrefs.SetBool("UATC.setup.control3xcalls", control3xCalls);
    ZPlayerPrefs.SetBool("UATC.setup.showairports", showAirports);
    ZPlayerPrefs.SetInt("UATC.setup.emergencyrate", emergencyRate);
    ZPlayerPrefs.SetInt("UATC.setup.language", lngCode);
    
    ZPlayerPrefs.SetFloat("UATC.setup.collapsetime", collapseTime);
    
        for (var Sz=0; Sz<AirportData.Length; Sz++) {
      
            ZPlayerPrefs.SetInt("UATC.setup.weatherstate"+Sz.ToString("0"), AirportData[Sz].weatherState); 
            ZPlayerPrefs.SetInt("UATC.setup.weatherlights"+Sz.ToString("0"), AirportData[Sz].weatherLights); 
            ZPlayerPrefs.SetFloat("UATC.setup.daytime"+Sz.ToString("0"), AirportData[Sz].dayTime); 
            ZPlayerPrefs.SetInt("UATC.setup.weatheraircraft"+Sz.ToString("0"), AirportData[Sz].aircraftLights); 
            
        }
    
    // Flushes to disk so an abrupt exit does not lose the values just set.
    PlayerPrefs.Save();
}

/// <summary>
/// Marks the save as corrupted only once; repeated calls do not save again.
/// </summary>
public static void setCorrupted() {
  if (!isCorrupted) {
    isCorrupted = true;
    saveVars();
  }
}

/// <summary>
/// Builds "version;count;" and then, for each airport,
/// "5;level;total;levelAircraft;missed;noMissed;", followed by StoreManager.getProducts(), and
/// returns the whole string shifted by encryptString. For example, one airport at level 2 with
/// counts 40, 3, 1, 0 under version 25 gives "25;1;5;2;40;3;1;0;" before the products.
/// </summary>
private static String setStringData() {

  String Str = "";

  int idx = 0;
  
  // VERSÃO DO SISTEMA
  Str = compilation.ToString("0") + ";";
  
  
  // QUANTIDADE DE AEROPORTOS
  float tmp = AirportData.Length;
  
  // tmp holds the airport count as a float; formatting it with "0" writes it as a whole number.
  Str += tmp.ToString("0") + ";";
  
  for (idx=0; idx<AirportData.Length; idx++) {
      // The leading 5 is the number of fields that follow, which readStringData uses to step past
      // each record.
      Str += "5;";
      Str += AirportData[idx].CurrentLevel.ToString("0") + ";";
      Str += AirportData[idx].TotalAircraft.ToString("0") + ";";
      Str += AirportData[idx].LevelAircraft.ToString("0") + ";";
      Str += AirportData[idx].CurrentMissed.ToString("0") + ";";
      Str += AirportData[idx].TotalNoMissed.ToString("0") + ";";
  }
  
  Str += StoreManager.getProducts();

/////////////////////////////////////////  

  return encryptString(Str);
}

/// <summary>
/// Merges a shifted progress string into AirportData and grants any listed products the player does
/// not yet own. Data from a newer version, or with 10 or fewer fields, is ignored.
/// </summary>
private static void readStringData(String tData) {

  // Skips the call entirely while another merge is running.
  if (!isSync) {
    isSync = true;

//////////////////////////////////////////

    String trgStr = decryptString(tData);

    // Empty fields are dropped by getParams, so indexes count only non-empty values.
    var @params = getParams(trgStr, ";");
  
/////////////////////////////////////////  
    
    if (@params.Count > 10) {
    // Index 0 holds the version, so reading starts at the airport count.
    int ptr = 1;
    
    int aps = 0;
    int nn = 0;

    int versionLatest = int.Parse(@params[0]);
    
    if (versionLatest <= compilation) {
    
    
    aps = int.Parse(@params[ptr]);

    ptr++;
          
        for (var idx=0; idx<aps; idx++) {

                // Field count of this record. The five values read below sit at ptr through ptr+4,
                // and ptr then jumps by this count.
                nn = int.Parse(@params[ptr]);
                ptr++;
           
                int _cl = int.Parse(@params[ptr + 0]);
                int _tl = int.Parse(@params[ptr + 1]);          
                int _ll = int.Parse(@params[ptr + 2]);      

                
                // Remote data is applied only if it is ahead. Example: local level 3 with 10 level
                // aircraft and remote "3;…;12" raises LevelAircraft to 12, while remote level 4
                // replaces both level and LevelAircraft.
                if ((_ll > AirportData[idx].LevelAircraft && _cl == AirportData[idx].CurrentLevel) || _cl > AirportData[idx].CurrentLevel || _tl > AirportData[idx].TotalAircraft) {

                  if ((_ll > AirportData[idx].LevelAircraft && _cl == AirportData[idx].CurrentLevel) || _cl > AirportData[idx].CurrentLevel) AirportData[idx].LevelAircraft = int.Parse(@params[ptr + 2]);
                  
                  if (_cl > AirportData[idx].CurrentLevel) AirportData[idx].CurrentLevel = int.Parse(@params[ptr + 0]);

                  if (_tl > AirportData[idx].TotalAircraft) AirportData[idx].TotalAircraft = int.Parse(@params[ptr + 1]);                
                
                  // The two missed counters are taken from the remote record without comparison
                  // once the record is accepted.
                  AirportData[idx].CurrentMissed = int.Parse(@params[ptr + 3]);
                  AirportData[idx].TotalNoMissed = int.Parse(@params[ptr + 4]);
                    
                  // Each accepted record is followed by a Reset of that airport.
                  AirportData[idx].Reset();
                  
                }

                ptr += nn;
            
        }
        
        // Anything left after the airport records is read as a product count followed by that many
        // product ids.
        if (ptr < @params.Count) {
          
            aps = int.Parse(@params[ptr]);
            ptr++;
          
            for (var tmp_=0; tmp_<aps; tmp_++) {
              // Products are only added; items already owned are left as they are.
              if (!StoreManager.isOwn(@params[ptr+tmp_])) StoreManager.giveItemEnabled(@params[ptr+tmp_]); 
            }
          
            ptr += aps;
          
        }
    
    }
    }
    
    isSync = false;
  }
}

/// <summary>
/// Splits tData on a one-character divider and drops empty pieces. Example: "3;;9;" with ";" gives
/// ["3","9"]. An empty input returns an empty list.
/// </summary>
public static List<String> getParams(String tData, String iDiv) {
  
   var lst = new List<String>(); 
  
   String val = String.Empty;
   
   for(int idx = 0; idx < tData.Length; ++idx) {
   
     var valI = tData.Substring(idx, 1);
     
     if (valI == iDiv) { 
       // Consecutive dividers produce no entry, because only non-empty values are added.
       if (val != String.Empty) lst.Add(val);
       val = String.Empty;
       
     } else val += valI;
   }
   
   // Keeps the final value when the string does not end with the divider.
   if (val != String.Empty) lst.Add(val);

   return lst;
}

////////////////////////////////////////////////////////////////////////////

private static String encryptString(String tString) {

  String oString = String.Empty;
  String storeKey = "123456789012345";

  int kidx = 0;
  
  for (var t=0; t<tString.Length; t++) {
  
    // Each character is shifted by the key digit at the matching position, and the key index wraps
    // back to the start once all its digits are used.
    int cKey = int.Parse(storeKey.Substring(kidx, 1));
    int chr = tString[t];

    chr += cKey;
    
  
    // Wraps codes into 0 to 255. For example, code 254 with a key digit of 3 becomes 1.
    if (chr >= 256) chr -= 256;
  
    oString += char.ToString((char)chr);
    
    kidx++;
    if (kidx >= storeKey.Length) kidx = 0;
  }
  
  
  return oString;

}

/// <summary>
/// Exact inverse of encryptString for codes 0 to 255: it subtracts the same cycling key digits and
/// adds 256 when the result goes negative.
/// </summary>
private static String decryptString(String tString) {
  
  String oString = String.Empty;
  String storeKey = "123456789012345";
  
  int kidx = 0;

  for (var t=0; t<tString.Length; t++) {
  
    int cKey = int.Parse(storeKey.Substring(kidx, 1));
    int chr = tString[t];

    chr -= cKey;
    
    if (chr < 0) chr += 256;
    
    oString += char.ToString((char)chr);
    
    kidx++;
    if (kidx >= storeKey.Length) kidx = 0;    
  }  

  return oString;

}

/// <summary>
/// Paths are relative to Application.persistentDataPath.
/// </summary>
public static bool checkFile(String tFile) {
    return System.IO.File.Exists(Application.persistentDataPath + "/" + tFile);
}

public static void deleteFile(String tFile) {
    String file = Application.persistentDataPath + "/" + tFile;
    if (checkFile(tFile)) System.IO.File.Delete(file);
}

/// <summary>
/// Picks one of three translations by lngCode; any code other than 1 or 2 returns the English text.
/// </summary>
public static String correctString(String engText, String portText, String spText) {

   String retStr = engText;
   
        switch (lngCode) { 
   
         default : 
          retStr = engText;
          break;
         
         case 1 :    
          retStr = portText;
          break;
      
         case 2 :
          retStr = spText;
          break;
       
        }

   return retStr;  
}

/////////////////////////////////////////////////

public static void FBStart() {

  // The first call initialises the SDK, and activation happens in its callback. Later calls
  // activate directly.
  if (!FB.IsInitialized) {
    FB.Init(FBInitCallback, null, String.Empty);
  } else {
    FB.ActivateApp();
  }
}

private static void FBInitCallback ()
{
    if (FB.IsInitialized) {
        FB.ActivateApp();
        Debug.Log("UATC: Facebook SDK Initialized");
    } else {
        Debug.Log("UATC: Failed to Initialize the Facebook SDK");
    }        
}

/////////////////////////////////////////////////

public static void resetAllAchievements() {
  // Resets achievements through the Game Center platform.
  UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements(null);
}

public static void resetAchievement(String achID) {
}

/// <summary>
/// Full unlock is reported as 100 percent progress through setAchievementValue.
/// </summary>
public static bool unlockAchievement(String achID) {
  return setAchievementValue(achID, 100);
}

/// <summary>
/// Returns true only if a report was sent. That needs login, a loaded AchievementList, a matching
/// id, and an achievement not completed with progress below newValue, so progress never moves
/// backwards.
/// </summary>
public static bool setAchievementValue(String achID, float newValue) {
  bool reported = false;
    
  if (Social.localUser.authenticated && AchievementList != null) 
    for (var A=0; A<AchievementList.Length; A++) 
    if (AchievementList[A].id == achID) {
      if (!AchievementList[A].completed && AchievementList[A].percentCompleted < newValue) {
        Social.ReportProgress(achID, newValue, null);
        reported = true;
      }
      break;
    }
  
  return reported;
}

/// <summary>
/// Caches the loaded achievements for setAchievementValue and reports zero progress for every
/// hidden one.
/// </summary>
private static void GC_AchievementsLoaded(IAchievement[] cache)
{
            AchievementList = cache;
            
            for (var A=0; A<AchievementList.Length; A++) 
               if (AchievementList[A].hidden) { Social.ReportProgress(AchievementList[A].id, 0, null);  }
}

/////////////////////////////////////////////////

public static void cloudStart() {
  // Enables saved games before activation, which cloudSync and cloudSave depend on.
  var config = new PlayGamesClientConfiguration.Builder()
  .EnableSavedGames()
  .Build();
  PlayGamesPlatform.InitializeInstance(config);
  PlayGamesPlatform.DebugLogEnabled = true;
  PlayGamesPlatform.Activate();  
  useCloud = true;
  Debug.Log("UATC: Google Play Game Services Started");
}

public static void cloudLogin() {  cloudLogin(0);  }

/// <summary>
/// Remembers postFunc even when a login is already running, so the latest request wins when the
/// callback fires. The GC_isLogging flag prevents a second Authenticate call while one is pending.
/// </summary>
public static void cloudLogin(int postFunc) {
  if (started && useCloud) {
    GC_PostFunc = postFunc;
    if (!GC_isLogging) { 
      GC_isLogging = true;
      Social.localUser.Authenticate(new Action<bool>(GC_LoginCallback));
    }
  }
}

/// <summary>
/// Logs out of Facebook and stops the injection detector.
/// </summary>
public static void cloudLogout() {
  FB.LogOut();  
  
  InjectionDetector.StopDetection();   
}

/// <summary>
/// Shows the current airport's leaderboard, or logs in first and returns here through GC_PostFunc
/// 1.
/// </summary>
public static void showLeaderboard() {
  if (Social.localUser.authenticated) {
    if (useCloud) PlayGamesPlatform.Instance.ShowLeaderboardUI(GC_Leaderboards[CurrentAirport]);
  } else cloudLogin(1);
}

public static void showAchievements() {
  if (Social.localUser.authenticated) {
    if (useCloud) Social.ShowAchievementsUI(); 
  } else cloudLogin(2); 
}

/// <summary>
/// Opens the cloud save "UATCSAVED" and hands it to GC_ReadDataCallback, which merges its contents
/// into local progress.
/// </summary>
public static void cloudSync() {
if (useCloud && GameCenterStart && started && Social.localUser.authenticated) {
    var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
    
    if (savedGameClient != null)
    savedGameClient.OpenWithAutomaticConflictResolution("UATCSAVED", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseUnmerged, GC_ReadDataCallback);
}
}

/// <summary>
/// The flag is ignored; this simply forwards to cloudSave().
/// </summary>
public static void cloudSave(bool loadIt) { cloudSave(); }

public static void cloudSave() {
if (useCloud && cloudBuffer) {
    var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
    
    if (savedGameClient != null)
    savedGameClient.OpenWithAutomaticConflictResolution("UATCSAVED", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseUnmerged, GC_SavedDataCallback);
    
    // Cleared even when no client is available, so a further upload needs cloudBuffer set again.
    cloudBuffer = false;
}
}

/// <summary>
/// Reports the current airport's TotalAircraft to that airport's leaderboard.
/// </summary>
public static void saveScore() {
if (useCloud) Social.ReportScore(AirportData[CurrentAirport].TotalAircraft, GC_Leaderboards[CurrentAirport], GC_SaveScoreCallback);   
}

/// <summary>
/// Clears the logging flag first so a failed login can be retried. On success it loads achievements
/// once, runs the pending action, then pulls the cloud save.
/// </summary>
private static void GC_LoginCallback(bool success) {
   GC_isLogging = false;
   if (success) { 
     
     if (AchievementList == null) Social.LoadAchievements(GC_AchievementsLoaded);
     
     switch (GC_PostFunc) {
     
     case 1 : 
       showLeaderboard();
       break;
       
     case 2 : 
       showAchievements();
       break;
     
     }
     
     cloudSync();
     
     Debug.Log("UATC: Google Play Game Services Login OK");
   } else {  Debug.Log("UATC: Google Play Game Services Login FAIL");  }    
}

private static void GC_SaveScoreCallback(bool success) {
   if (success) { Debug.Log("UATC: Google Play Game Services Score Saved OK");
  } else {  Debug.Log("UATC: Google Play Game Services Score Saved FAIL"); }
}

/// <summary>
/// Once the save is open, writes the current progress string to it.
/// </summary>
private static void GC_SavedDataCallback(SavedGameRequestStatus status, ISavedGameMetadata game) { 
     
     if (status == SavedGameRequestStatus.Success) {

        // The played time written is always 100 seconds.
        var playedTime = TimeSpan.FromSeconds(100);
        
        // The "UAT1" markers at both ends let GC_BinaryReadedCallback reject data that is not in
        // this format.
        var convertData = "UAT1" + setStringData() + "UAT1";
      
        byte[] data = Encoding.ASCII.GetBytes(convertData);          
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        
        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder ();
 
        SavedGameMetadataUpdate update = builder
        .WithUpdatedPlayedTime(playedTime)          
        .WithUpdatedDescription("Example Games")          
        .Build();
        
        // The result is only logged, in GC_SendDataCallback.
        savedGameClient.CommitUpdate(game, update, data, GC_SendDataCallback);
         
     }      

}

private static void GC_SendDataCallback(SavedGameRequestStatus status, ISavedGameMetadata game) {
     if (status == SavedGameRequestStatus.Success) { Debug.Log("UATC: Google Play Game Services Data Saved OK"); 
     } else {  Debug.Log("UATC: Google Play Game Services Data Saved FAIL"); }
}

private static void GC_ReadDataCallback(SavedGameRequestStatus status, ISavedGameMetadata game) {
    if (status == SavedGameRequestStatus.Success) {
     // Saves with an empty description are not downloaded.
     if (game.Description != String.Empty) {
     
        var savedGameClient = PlayGamesPlatform.Instance.SavedGame;      
        
        if (savedGameClient != null) {
           Debug.Log("UATC: Google Play Game Services Data Block Download OK");
                  
           savedGameClient.ReadBinaryData(game, GC_BinaryReadedCallback);         
        } else  Debug.Log("UATC: Google Play Game Services Data Block Download FAIL");    
    }      
    } else Debug.Log("UATC: Google Play Game Services Data Block Download FAIL");
}

/// <summary>
/// Accepts the data only if it is longer than 8 characters and starts and ends with "UAT1", then
/// strips the markers and merges the rest.
/// </summary>
private static void GC_BinaryReadedCallback(SavedGameRequestStatus status, byte[] readedData) {
    if (status == SavedGameRequestStatus.Success) {

		  String tmpString = Encoding.ASCII.GetString(readedData); 
		 
   	  if (tmpString.Length > 8) {
    	   if (tmpString.Substring(0, 4) == "UAT1" && tmpString.Substring(tmpString.Length - 4, 4) == "UAT1") {
            Debug.Log("UATC: Google Play Game Services Data Block Readed OK");
            
            // Example: "UAT1abcUAT1" becomes "abcUAT1" here and then "abc" on the next line.
            tmpString = tmpString.Substring(4);
            
            tmpString = tmpString.Substring(0, tmpString.Length - 4);
            
            
            readStringData(tmpString);
      } 
   } 
   } else Debug.Log("UATC: Google Play Game Services Data Block Readed FAIL");
}
}
