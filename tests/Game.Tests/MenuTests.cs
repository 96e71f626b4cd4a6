/*
 * Plays the game's start scene and main menu through their real components, with scenes built by
 * hand in place of scene files, and checks what a player would see and what is kept across
 * launches. Each test builds objects with the helpers, drives time with Engine.Run and
 * Engine.Frame, and reads results from the widgets, from MainVars and StoreManager, and from the
 * console log. A "launch" is modelled by Relaunch, which drops the engine and the statics but
 * keeps the data folder, so anything asserted after it must have been written to disk. Boot chains
 * the intro and the menu the way the game hands over between them.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start (intro_message) and the main menu's jobs, played through IntroMessage, MainMenu and their windows.
public class MenuTests : GameTest
{
    /// <summary>
    /// Collects everything the game writes to the console, so tests can look for log lines from the
    /// platform services it starts.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Console.SetOut is process-wide, which only works because the assembly turns off test
    /// parallelization.
    /// </summary>
    public MenuTests() => Console.SetOut(log);

    // The next launch of the game: a fresh process reads the same data folder.
    void Relaunch()
    {
        // Same order as the GameTest constructor: reset first, then put back the statics and the
        // data path, so nothing held in memory survives into the next launch.
        Engine.Reset();
        ResetStatics();
        Application.persistentDataPath = dataPath;
    }

    // A save written by the game itself, then a new launch.
    void Seed(Action change)
    {
        // Loads the current save first, so the change lands on top of it and saveVars writes a
        // complete save rather than only the changed values.
        MainVars.readVars();
        change();
        MainVars.saveVars();
        // The test then starts from a fresh launch that can only see the change through what
        // saveVars wrote.
        Relaunch();
    }

    static FadeControl Fade()
    {
        var animator = Make<Animator>("Fade");
        // Both clips last one second and fire the handler named after them on finishing, which is
        // why tests run about 1.1 seconds to get past a fade.
        animator.AddClip("FadeIn", 1f, "endFadeIn");
        animator.AddClip("FadeOut", 1f, "endFadeOut");
        return animator.gameObject.AddComponent<FadeControl>();
    }

    static LoadingBar Bar()
    {
        var bar = Make<LoadingBar>("Loading");
        bar.loadingText = Make<Text>("Loading Text", bar.transform);
        return bar;
    }

    static IntroMessage Intro()
    {
        var intro = Make<IntroMessage>("Intro");
        intro.gameObject.AddComponent<Image>();
        intro.gameObject.AddComponent<AudioSource>();
        intro.fadeControl = Fade();
        intro.loadingBar = Bar();
        return intro;
    }

    static T Window<T>(string name) where T : Component
    {
        var window = Make<T>(name);
        // The inactive "Window" child is what the game switches on to show a window; Shown reads
        // it back.
        Make<Transform>("Window", window.transform).gameObject.SetActive(false);
        return window;
    }

    static bool Shown(Component window) => window.transform.FindChild("Window").gameObject.activeSelf;

    static ControlButton[] Buttons(int count) => Enumerable.Range(0, count).Select(i =>
    {
        var button = Make<ControlButton>("Button" + i);
        var inner = Make<Button>("Button", button.transform);
        // The Image on the inner button is needed alongside the Button; Pressable then checks the
        // inner object and its Button together.
        inner.gameObject.AddComponent<Image>();
        return button;
    }).ToArray();

    /// <summary>
    /// True only when the inner object is active and its Button is enabled, so a button that is
    /// hidden or just disabled both count as not pressable.
    /// </summary>
    static bool Pressable(ControlButton b) => b.transform.FindChild("Button").gameObject.activeSelf && b.transform.FindChild("Button").GetComponent<Button>().enabled;

    static void Press(ControlButton b)
    {
        // Asserting first makes a test fail if it taps a button the player could not tap, instead
        // of calling the handler anyway.
        Assert.True(Pressable(b));
        b.buttonClick();
    }

    // One airport's aircraft: models (children of the SceneData) with their liveries (children of the model).
    static SceneData Fleet(params (string model, int liveries)[] models)
    {
        var fleet = Make<SceneData>("Fleet");
        foreach (var (model, count) in models)
        {
            var data = Make<ModelListData>(model, fleet.transform);
            data.meshPath = "Aircraft/Models/" + model;
            for (int i = 0; i < count; i++)
            {
                var livery = Make<AircraftLiveries>(model + i, data.transform);
                // Liveries are named model_index, for example b737_1, and the tests buy and tick
                // them under that id.
                livery.productID = model + "_" + i;
                livery.IconPath = "Icons/" + livery.productID;
                livery.Textures = new[] { new LiveryTexture { texturePath = "Liveries/" + livery.productID } };
            }
            var prefab = new GameObject(model);
            // The menu prefab for each model has an "Object" child with a Renderer; the aircraft
            // test reads the livery texture off its first material.
            Make<Renderer>("Object", prefab.transform);
            Resources.Register("Aircraft/Menu/" + model, prefab);
        }
        return fleet;
    }

    // The main_menu scene: MainMenu and its windows with their inspector fields wired.
    internal static MainMenu Menu()
    {
        // Registers Airport00 to Airport08 so that playing airport 1 can ask for the scene named
        // "Airport01".
        for (int a = 0; a < 9; a++) Resources.Register("Airports/Prefab/Airport" + a.ToString("00"), new GameObject("Airport" + a));
        var menu = Make<MainMenu>("MainMenu");
        menu.gameObject.AddComponent<AudioSource>();
        menu.coinText = Make<MenuLabel>("Coins");
        // One empty label and one Text, so the coin count shows up in textObject[0].
        menu.coinText.labelText = new[] { "" };
        menu.coinText.textObject = new[] { Make<Text>("Coin Text") };
        menu.fadeControl = Fade();
        menu.loadingBar = Bar();
        menu.wndPurchase = Window<PurchaseWindow>("Purchase");
        menu.wndPurchase.neededText = Make<Text>("Needed");
        var airports = menu.wndAirport = Window<AirportWindow>("Airports");
        airports.airportImage = new GameObject("Airport Image");
        Make<Transform>("Airport", airports.airportImage.transform);
        airports.titleImage = Make<Image>();
        airports.levelShield = Make<Image>();
        airports.levelText = Make<Text>();
        airports.takeoffText = Make<Text>();
        airports.missedText = Make<Text>();
        airports.levelBar = new GameObject("Level Bar").AddComponent<RectTransform>();
        airports.emergencyLabel = new GameObject("Emergency");
        airports.priceLabel = new GameObject("Price");
        Make<Text>("Price Text", airports.priceLabel.transform);
        // Four airport buttons; the tests only assert on index 0, index 1 (blocked on the last
        // airport) and index 3 (play, blocked until the airport is owned).
        airports.buttonList = Buttons(4);
        var aircraft = menu.wndAircraft = Window<AircraftWindow>("Aircraft");
        aircraft.liveryBoard = Make<LiveryBoard>("Liveries");
        aircraft.liveryBoard.dataPos = Make<Transform>("Items");
        aircraft.liveryBoard.checkedIcon = new Sprite { name = "checked" };
        aircraft.liveryBoard.uncheckedIcon = new Sprite { name = "unchecked" };
        // The template item stays inactive; the board copies it under dataPos, one per livery, and
        // the tests read the copies' Click, Coin and Check parts.
        var item = aircraft.liveryBoard.dataField = Make<LiveryBoardItem>("Item").gameObject;
        Make<Image>("Button", Make<Transform>("Click", item.transform));
        Make<Transform>("Coin", item.transform);
        Make<Image>("Check", item.transform);
        item.SetActive(false);
        aircraft.aircraftImage = new GameObject("Aircraft Image");
        Make<Transform>("Aircraft", aircraft.aircraftImage.transform);
        aircraft.airportIcon = Make<Image>();
        aircraft.aircraftIcon = Make<Image>();
        aircraft.priceText = Make<Text>();
        var arrows = Buttons(3);
        (aircraft.leftButton, aircraft.rightButton, aircraft.purchaseButton) = (arrows[0], arrows[1], arrows[2]);
        // Two airports' aircraft: the first has b737 with three liveries and a320 with two, the
        // second md80 with two.
        aircraft.aircraftList = new[] { Fleet(("b737", 3), ("a320", 2)), Fleet(("md80", 2)) };
        menu.wndSetup = Window<SetupWindow>("Setup");
        menu.wndSetup.imageChecked = new Sprite { name = "checked" };
        // 32 setup fields, enough for the highest index any test selects, 30.
        menu.wndSetup.fieldList = Enumerable.Range(0, 32).Select(i => Make<Image>("Field" + i)).ToArray();
        menu.wndCorrupted = Window<CorruptedWindow>("Corrupted");
        menu.wndReset = Window<ResetWindow>("Reset");
        // Main menu buttons as the tests use them: 0 back, 1 leaderboards, 2 achievements, 3
        // setup, 4 coins, 5 airports.
        menu.buttonList = Buttons(6);
        return menu;
    }

    // intro_message until it asks for main_menu (a tap once the fade-in is over), then main_menu faded in and logged in.
    MainMenu Boot()
    {
        var intro = Intro();
        // The first 1.1 seconds lets the one-second fade-in finish, since a tap before that does
        // not lead on to the menu.
        Engine.Run(1.1f);
        intro.exitWindow();
        while (Engine.RequestedScene == null) Engine.Frame(1f / 30f);
        Assert.Equal("main_menu", Engine.RequestedScene);
        // The intro's objects are dropped like a scene change, but unlike Relaunch the statics
        // stay, as in one running game.
        Engine.Reset();
        var menu = Menu();
        // Lets the menu's fade-in finish so its buttons take input.
        Engine.Run(1.1f);
        return menu;
    }

    [Fact]
    public void StartLoadsTheGameFadesInAndAsksForMainMenuOnATap()
    {
        var intro = Intro();
        // One frame is enough for the start-up work: the service log lines, the injection detector
        // callback, the localized image and the fade-in trigger.
        Engine.Frame(1f / 30f);
        Assert.Contains("FB: ActivateApp", log.ToString());
        Assert.Contains("UATC: Google Play Game Services Started", log.ToString());
        Assert.NotNull(InjectionDetector.Callback);
        Assert.Equal("Intro/dedication_en", intro.GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "FadeIn" }, intro.fadeControl.GetComponent<Animator>().triggers);
        // A tap during the fade-in: after the fade ends input is unlocked but no scene has been
        // asked for, so this tap was not kept.
        intro.exitWindow();
        Engine.Run(1.1f);
        Assert.False(MainVars.InputLocked);
        Assert.Null(Engine.RequestedScene);
        intro.exitWindow();
        Engine.Run(1.1f);
        Assert.Equal("main_menu", Engine.RequestedScene);
        // Refresh shows the loading progress; 100% means the request for main_menu finished
        // loading.
        intro.loadingBar.Refresh();
        Assert.Equal("100%", intro.loadingBar.loadingText.text);
        Relaunch();
        // The start stored this setup key in the protected prefs, and it is still there on the
        // next launch.
        Assert.True(ZPlayerPrefs.HasKey("UATC.setup.compilation"));
    }

    [Fact]
    public void StartReadsTheSavedSettingsAndLeavesAfterTwentySeconds()
    {
        Seed(() => { MainVars.lngCode = 1; MainVars.graphicsQuality = 0; StoreManager.giveItem("currency_coins", 300); });
        var intro = Intro();
        // Nobody taps here: at 19.5 seconds nothing is requested, by 21.5 seconds main_menu is, so
        // the intro leaves on its own in between.
        Engine.Run(19.5f);
        Assert.Null(Engine.RequestedScene);
        Engine.Run(2f);
        Assert.Equal("main_menu", Engine.RequestedScene);
        // The seeded lngCode 1 picks the "_pt" dedication image where the default gives "_en".
        Assert.Equal("Intro/dedication_pt", intro.GetComponent<Image>().sprite.name);
        Assert.Equal(0, MainVars.graphicsQuality);
        Assert.Equal(300, StoreManager.getCash());
    }

    [Fact]
    public void StartMovesTheLegacySaveFileIntoTheStoreAndDeletesIt()
    {
        // Settings kept under the old plain PlayerPrefs keys, read back below as graphicsQuality 1
        // and pilotVoices false.
        PlayerPrefs.SetInt("graphicsquality", 1);
        PlayerPrefs.SetInt("pilotvoice", 0);
        // A save file in the old binary form, written field by field with the game's own
        // BinaryFile.
        var file = new BinaryFile("1A20D0C8D1EF000");
        file.writeDWord(2); file.writeByte(7); file.writeByte(7);
        file.writeWord(20); file.writeByte(1);
        file.writeDWord(2);
        // Two per-airport records of six words each, built from the loop index, so the two
        // airports hold different numbers.
        for (int a = 0; a < 2; a++) foreach (int v in new[] { a, 1 + 2 * a, 40 * a, 2 * a, a, 15 * a }) file.writeWord(v);
        file.writeByte(0); file.writeWord(1); file.writeDWord(1234);
        // The product string goes through the game's own encryptString and is stored with its
        // UTF-8 byte count ahead of it.
        string products = Encrypt("20;2;5;1;0;0;0;0;5;3;40;2;1;15;2;b737_1;airport_1;");
        file.writeWord(System.Text.Encoding.UTF8.GetByteCount(products));
        file.writeFixedString(products);
        file.Close();
        Intro();
        Engine.Frame(1f / 30f);
        // A single frame of the start reads the file, moves it into the store and deletes it.
        Assert.False(MainVars.checkFile("1A20D0C8D1EF000"));
        Relaunch();
        MainVars.readVars();
        var airport = MainVars.AirportData[1];
        // These values are read back after a relaunch, so they came from the moved save and not
        // from the file; MaxMissed 4 is worked out by the game and is not one of the values
        // written.
        Assert.Equal((3, 40, 2, 1, 15, 4), (airport.CurrentLevel, airport.TotalAircraft, airport.LevelAircraft, airport.CurrentMissed, airport.TotalNoMissed, airport.MaxMissed));
        Assert.Equal((1, 1, true, 1, false), (MainVars.SavedAirport, MainVars.CurrentAirport, MainVars.reverseCommand, MainVars.graphicsQuality, MainVars.pilotVoices));
        Assert.Equal(1234, StoreManager.getCash());
        Assert.True(StoreManager.isOwn("b737_1") && StoreManager.isOwn("airport_1") && !StoreManager.isOwn("b737_2"));
        // a double word with its top bit set reads back unsigned, either byte order
        file = new BinaryFile("dword");
        foreach (int endian in new[] { 1, 2 })
        {
            file.setEndian(endian);
            file.setPos(0);
            // 0xFEDCBA98 has its top bit set; reading it into a long must give the same positive
            // number for both endian settings and not a negative int.
            file.writeDWord(0xFEDCBA98);
            file.setPos(0);
            Assert.Equal(0xFEDCBA98L, file.readDWord());
        }
        file.Close();
    }

    [Fact]
    public void MainMenuShowsCoinsLogsInOpensTheBoardsAndTheCorruptedWindowAndGoesBack()
    {
        // Coins are seeded through a save, so the 2500 shown proves the menu reads the store at
        // start.
        Seed(() => StoreManager.giveItem("currency_coins", 2500));
        var menu = Boot();
        Assert.Equal("2500", menu.coinText.textObject[0].text);
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("UATC: Google Play Game Services Login OK", log.ToString());
        Press(menu.buttonList[1]);
        Assert.Contains("PlayGames: leaderboard UI LEADERBOARD_ID_0", log.ToString());
        Press(menu.buttonList[2]);
        Assert.Contains("Social: achievements UI", log.ToString());
        Assert.False(Shown(menu.wndCorrupted));
        // Calling the detector's callback stands in for a detected injection: the corrupted window
        // opens and the airports button (5) is blocked.
        InjectionDetector.Callback();
        Engine.Frame(1f / 30f);
        Assert.True(Shown(menu.wndCorrupted));
        Assert.False(Pressable(menu.buttonList[5]));
        Relaunch();
        menu = Boot();
        // The corrupted state is stored, so it is shown again on the next launch.
        Assert.True(Shown(menu.wndCorrupted));
        // the back button logs out and goes back to the intro
        menu.wndCorrupted.WindowClose();
        Press(menu.buttonList[0]);
        Engine.Run(1.1f);
        Assert.Equal("intro_message", Engine.RequestedScene);
        // Leaving through the back button clears the detector callback along with logging out.
        Assert.Null(InjectionDetector.Callback);
    }

    [Fact]
    public void AirportsBrowseBuyAndPlay()
    {
        Seed(() =>
        {
            var level = MainVars.AirportData[1];
            (level.CurrentLevel, level.TotalAircraft, level.LevelAircraft, level.CurrentMissed) = (2, 7, 3, 1);
            StoreManager.giveItem("currency_coins", 12000);
        });
        var menu = Boot();
        var window = menu.wndAirport;
        // Sets the window's last airport to 8, the highest index registered by Menu.
        window.lastAirport = 8;
        Press(menu.buttonList[5]);
        Assert.True(Shown(window));
        // The first airport view shows level "1", "--/--" in place of a missed count, no price,
        // button 0 blocked and play (3) pressable.
        Assert.Equal(("1", "--/--"), (window.levelText.text, window.missedText.text));
        Assert.False(window.priceLabel.activeSelf);
        Assert.False(Pressable(window.buttonList[0]));
        Assert.True(Pressable(window.buttonList[3]));
        window.airportBack();
        window.airportNext();
        Assert.Equal(1, MainVars.CurrentAirport);
        // Airport 1 shows the seeded level 2, 7 aircraft and 1 missed as "1/5", with the level bar
        // at half width.
        Assert.Equal(("2", "7", "1/5", 0.5f), (window.levelText.text, window.takeoffText.text, window.missedText.text, window.levelBar.localScale.x));
        Assert.Equal("$10000", window.priceLabel.transform.FindChild("Price Text").GetComponent<Text>().text);
        Assert.False(Pressable(window.buttonList[3]));
        window.airportPurchase();
        Engine.Frame(1f / 30f);
        Assert.True(StoreManager.isOwn("airport_1"));
        // 12000 seeded coins minus the 10000 price leaves 2000, and buying unblocks play.
        Assert.Equal("2000", menu.coinText.textObject[0].text);
        Assert.True(Pressable(window.buttonList[3]));
        // Nine steps from airport 1 would pass the last airport; it stops at 8, which has the
        // emergency label and a blocked button 1.
        for (int i = 0; i < 9; i++) window.airportNext();
        Assert.Equal(8, MainVars.CurrentAirport);
        Assert.True(window.emergencyLabel.activeSelf);
        Assert.False(Pressable(window.buttonList[1]));
        // Seven steps back from 8 return to airport 1, whose scene is then requested and kept as
        // SavedAirport.
        for (int i = 0; i < 7; i++) window.airportBack();
        window.playGame();
        Assert.False(Shown(window));
        Engine.Run(1.1f);
        Assert.Equal("Airport01", Engine.RequestedScene);
        Assert.Equal(1, MainVars.SavedAirport);
        menu.loadingBar.Refresh();
        Assert.Equal("100%", menu.loadingBar.loadingText.text);
    }

    [Fact]
    public void AirportWithTooFewCoinsOpensThePurchaseWindow()
    {
        Seed(() => StoreManager.giveItem("currency_coins", 4000));
        var menu = Boot();
        Press(menu.buttonList[5]);
        menu.wndAirport.airportNext();
        menu.wndAirport.airportPurchase();
        Assert.False(Shown(menu.wndAirport));
        Assert.True(Shown(menu.wndPurchase));
        // The price of airport 1 is 10000 and 4000 coins are held, so 10000 - 4000 = 6000 is shown
        // as needed.
        Assert.Equal("YOU NEED $6000", menu.wndPurchase.neededText.text);
        menu.wndPurchase.CoinCancel();
        // Cancelling reopens the window that asked for coins, and nothing was bought or taken.
        Assert.True(Shown(menu.wndAirport));
        Assert.False(StoreManager.isOwn("airport_1"));
        Assert.Equal(4000, StoreManager.getCash());
    }

    [Fact]
    public void AircraftBrowsePreviewBuyTickAndReadBackOnTheNextStart()
    {
        Seed(() => StoreManager.giveItem("currency_coins", 1000));
        var menu = Boot();
        var window = menu.wndAircraft;
        Press(menu.buttonList[5]);
        menu.wndAirport.aircraftOpen();
        Assert.True(Shown(window));
        Assert.False(Shown(menu.wndAirport));
        Transform items = window.liveryBoard.dataPos;
        LiveryBoardItem Item(int i) => window.liveryBoard.dataPos.GetChild(i).GetComponent<LiveryBoardItem>();
        GameObject Part(int i, string name) => window.liveryBoard.dataPos.GetChild(i).FindChild(name).gameObject;
        // The board opens on the first model, b737, with one item per livery; livery 0 is free, so
        // only the others show a coin.
        Assert.Equal(3, items.childCount);
        Assert.Equal((false, true), (Part(0, "Coin").activeSelf, Part(1, "Coin").activeSelf));
        Assert.Equal("$0", window.priceText.text);
        Item(1).Clicked();
        // Clicking an item previews it: its texture goes on the menu model, found through the
        // registered prefab's "Object" child.
        var model = window.aircraftImage.transform.FindChild("Aircraft").GetChild(0).FindChild("Object").GetComponent<Renderer>();
        Assert.Equal("Liveries/b737_1", model.materials[0].GetTexture("_MainTex").name);
        Assert.Equal("$600", window.priceText.text);
        window.aircraftPurchase();
        Assert.True(StoreManager.isOwn("b737_1"));
        // 1000 - 600 = 400 coins left, and the bought livery is ticked at once.
        Assert.Equal(400, StoreManager.getCash());
        Assert.Equal("checked", Part(1, "Check").GetComponent<Image>().sprite.name);
        Item(2).Clicked();
        window.aircraftPurchase();
        // The third livery also costs 600, so with 400 left the purchase window asks for $200.
        Assert.Equal("YOU NEED $200", menu.wndPurchase.neededText.text);
        menu.wndPurchase.CoinCancel();
        Assert.True(Shown(window));
        window.aircraftNext();
        Engine.Frame(1f / 30f);
        // The next model, a320, has two liveries, and as the last model of the first airport it
        // blocks the right arrow.
        Assert.Equal(2, items.childCount);
        Assert.False(Pressable(window.rightButton));
        window.aircraftBack();
        window.WindowExit();
        Assert.True(Shown(menu.wndAirport));
        // b737 livery 1, read from the window's data after each launch.
        AircraftLiveries Livery() => window.aircraftList[0].aircraftData[0].liveries[1];
        Relaunch();
        menu = Boot();
        window = menu.wndAircraft;
        window.WindowOpen(true);
        // Both the purchase and the tick on livery 1 were stored and come back on the next start.
        Assert.True(Livery().Buyed && Livery().Selected);
        Item(1).Checked();
        // Unticking keeps the livery bought but clears Selected, and the next launch reads it back
        // that way.
        Assert.False(Livery().Selected);
        Assert.Equal("unchecked", Part(1, "Check").GetComponent<Image>().sprite.name);
        window.WindowClose();
        Relaunch();
        window = Boot().wndAircraft;
        window.WindowOpen(true);
        Assert.True(Livery().Buyed && !Livery().Selected);
    }

    [Fact]
    public void CoinPacksCancelFailAndPay()
    {
        var menu = Boot();
        var window = menu.wndPurchase;
        Press(menu.buttonList[4]);
        Assert.True(Shown(window));
        Assert.Equal("", window.neededText.text);
        // While the coin window is open the coin button stays blocked.
        Assert.False(Pressable(menu.buttonList[4]));
        window.CoinCancel();
        Assert.False(Shown(window));
        Press(menu.buttonList[4]);
        // Once ExitLock has run, cancel does nothing; the window only closes on a cancel after
        // CoinFail.
        window.ExitLock();
        window.CoinCancel();
        Assert.True(Shown(window));
        window.CoinFail();
        // A failed payment gives no coins.
        Assert.Equal(0, StoreManager.getCash());
        window.CoinCancel();
        Assert.False(Shown(window));
        Press(menu.buttonList[4]);
        window.CoinPurchase(2);
        Assert.False(Shown(window));
        // Buying pack 2 closes the window and shows 5000 coins on the menu.
        Assert.Equal("5000", menu.coinText.textObject[0].text);
    }

    [Fact]
    public void SettingsChangeAndAreSavedOnClose()
    {
        var menu = Boot();
        var setup = menu.wndSetup;
        Press(menu.buttonList[3]);
        Assert.True(Shown(setup));
        // Fields are toggled in this order; for example field 28 ends ticked, and vSync is applied
        // at once as 2.
        foreach (int field in new[] { 0, 3, 5, 4, 6, 8, 9, 10, 11, 13, 22, 23, 24, 25, 26, 28 }) setup.fieldSelect(field);
        Assert.Equal("checked", setup.fieldList[28].sprite.name);
        Assert.Equal(2, QualitySettings.vSyncCount);
        setup.WindowClose();
        Assert.False(Shown(setup));
        // Closing with no language change stores the settings without asking for a scene.
        Assert.Null(Engine.RequestedScene);
        Relaunch();
        MainVars.readVars();
        // The values are read back from a fresh launch, so they prove the close saved them.
        Assert.Equal((0, 1f, false, true, true), (MainVars.graphicsQuality, MainVars.masterVolume, MainVars.pilotSubtitles, MainVars.pilotVoices, MainVars.crewVoices));
        Assert.Equal((true, false, false, false, false), (MainVars.reverseCommand, MainVars.controlNear, MainVars.controlZoom, MainVars.control3x, MainVars.control3xCalls));
        Assert.Equal((false, false, false, 2, false, 1), (MainVars.densityCatering, MainVars.densityBaggage, MainVars.densityCargo, MainVars.graphicsSync, MainVars.showAirports, MainVars.emergencyRate));
    }

    [Fact]
    public void LanguageChangeAsksForMainMenuAndResetClearsProgress()
    {
        Seed(() => MainVars.AirportData[1].CurrentLevel = 4);
        var menu = Boot();
        Press(menu.buttonList[3]);
        // Field 30 sets the language to code 2, and closing setup then asks for main_menu again.
        menu.wndSetup.fieldSelect(30);
        menu.wndSetup.WindowClose();
        Assert.Equal("main_menu", Engine.RequestedScene);
        Assert.Equal(2, MainVars.lngCode);
        Relaunch();
        menu = Boot();
        Press(menu.buttonList[3]);
        // Field 18 leads to the reset window on close.
        menu.wndSetup.fieldSelect(18);
        menu.wndSetup.WindowClose();
        Assert.True(Shown(menu.wndReset));
        menu.wndReset.resetProgress();
        Assert.False(Shown(menu.wndReset));
        Relaunch();
        MainVars.readVars();
        // Reset puts the seeded level 4 back to 1 but keeps the language chosen before.
        Assert.Equal(1, MainVars.AirportData[1].CurrentLevel);
        Assert.Equal(2, MainVars.lngCode);
    }

    [Fact]
    public void CloudSaveBringsProgressAndItemsBackKeepingTheBetterValues()
    {
        Boot();
        var level = MainVars.AirportData[2];
        (level.CurrentLevel, level.TotalAircraft, level.LevelAircraft) = (4, 30, 5);
        StoreManager.giveItemEnabled("b747_3");
        // SaveLevel also pushes the progress to the cloud, which the log line confirms.
        level.SaveLevel();
        Assert.Contains("UATC: Google Play Game Services Data Saved OK", log.ToString());
        // Removing the prefs file wipes the local save, so whatever comes back after the relaunch
        // came from the cloud block.
        File.Delete(Path.Combine(dataPath, "PlayerPrefs.json"));
        Relaunch();
        Boot();
        Assert.Contains("UATC: Google Play Game Services Data Block Readed OK", log.ToString());
        level = MainVars.AirportData[2];
        // MaxAircraft 12 is not stored; the game works it out for level 4.
        Assert.Equal((4, 30, 5, 12), (level.CurrentLevel, level.TotalAircraft, level.LevelAircraft, level.MaxAircraft));
        Assert.True(StoreManager.isOwn("b747_3"));
        (level.CurrentLevel, level.TotalAircraft) = (5, 31);
        MainVars.cloudSync();
        // Syncing keeps the local level 5 and 31 aircraft over the lower cloud values.
        Assert.Equal((5, 31), (level.CurrentLevel, level.TotalAircraft));
    }

    /// <summary>
    /// Reaches the game's private static MainVars methods by name through reflection.
    /// </summary>
    static object Call(string method, params object[] args) =>
        typeof(MainVars).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, args);

    /// <summary>
    /// Builds export strings the way the game itself encrypts them, so the tests never hold
    /// encrypted text.
    /// </summary>
    static string Encrypt(string export) => (string)Call("encryptString", export);

    [Fact]
    public void ExportStringMergeKeepsTheBetterValues()
    {
        MainVars.readVars();
        var local = MainVars.AirportData[0];
        (local.CurrentLevel, local.TotalAircraft, local.LevelAircraft, local.CurrentMissed, local.TotalNoMissed) = (2, 10, 3, 1, 4);
        Call("readStringData", Encrypt("25;2;5;2;12;5;0;9;5;1;1;1;0;0;2;b737_1;airport_2;"));
        // Field by field the better value wins: 12 aircraft over 10, 5 over 3, 0 missed over 1, 9
        // over 4, while the level stays 2; MaxAircraft 6 is worked out by the game.
        Assert.Equal((2, 12, 5, 0, 9, 6), (local.CurrentLevel, local.TotalAircraft, local.LevelAircraft, local.CurrentMissed, local.TotalNoMissed, local.MaxAircraft));
        // The import also carries values for airport 1, and its items are granted.
        Assert.Equal((1, 1), (MainVars.AirportData[1].TotalAircraft, MainVars.AirportData[1].LevelAircraft));
        Assert.True(StoreManager.isOwn("b737_1") && StoreManager.isOwn("airport_2"));
        Call("readStringData", Encrypt("25;1;5;1;11;9;3;0;2;a320_1;a320_2;"));
        // The second string changes none of these values but still grants a320_1.
        Assert.Equal((2, 12, 5, 0), (local.CurrentLevel, local.TotalAircraft, local.LevelAircraft, local.CurrentMissed));
        Assert.True(StoreManager.isOwn("a320_1"));
        Call("readStringData", Encrypt("26;1;5;9;99;9;0;0;2;md80_1;md80_2;"));
        Assert.Equal(2, local.CurrentLevel);
        // The third string is not taken at all: the level stays and md80_1 is not granted.
        Assert.False(StoreManager.isOwn("md80_1"));
        // decryptString undoes encryptString exactly.
        Assert.Equal("25;b737_1;", Call("decryptString", Encrypt("25;b737_1;")));
    }

    [Fact]
    public void ZPlayerPrefsRoundTripAndBoolEncoding()
    {
        ZPlayerPrefs.SetInt("UATC.i", 42);
        ZPlayerPrefs.SetFloat("UATC.f", 1.5f);
        ZPlayerPrefs.SetString("UATC.s", "Ação;1");
        ZPlayerPrefs.SetBool("UATC.t", true);
        ZPlayerPrefs.SetBool("UATC.n", false);
        ZPlayerPrefs.Save();
        // Setting the path again without a relaunch; the values below must still read back with
        // their types.
        Application.persistentDataPath = dataPath;
        Assert.Equal((42, 1.5f, "Ação;1", true, false), (ZPlayerPrefs.GetInt("UATC.i"), ZPlayerPrefs.GetFloat("UATC.f"), ZPlayerPrefs.GetString("UATC.s"), ZPlayerPrefs.GetBool("UATC.t"), ZPlayerPrefs.GetBool("UATC.n")));
        // ZPlayerPrefs keys are not visible as plain PlayerPrefs keys.
        Assert.True(ZPlayerPrefs.HasKey("UATC.i") && !PlayerPrefs.HasKey("UATC.i") && !ZPlayerPrefs.HasKey("UATC.x"));
        for (int i = 0; i < 50; i++)
        {
            ZPlayerPrefs.SetBool("UATC.b", i % 2 == 0);
            int raw = ZPlayerPrefs.GetInt("UATC.b");
            // The stored int for a bool falls in one of two ranges, 6000 to 9998 for true and 1111
            // to 5989 for false; fifty writes check it each time.
            Assert.True(i % 2 == 0 ? raw >= 6000 && raw < 9999 : raw >= 1111 && raw < 5990);
        }
    }

    [Fact]
    public void StorePricesAndBuying()
    {
        MainVars.readVars();
        // Prices as the store gives them: airport_9 costs the same as airport_4, and the first
        // livery of a model is free.
        Assert.Equal(new float[] { 0, 600, 10000, 20000, 40000, 60000, 60000, 2400 },
            new[] { "b737_0", "b737_1", "airport_1", "airport_2", "airport_3", "airport_4", "airport_9", "gate_1_4" }.Select(StoreManager.getItemPrice));
        // Some items are owned from the start.
        Assert.True(StoreManager.isOwn("b737_0") && StoreManager.isOwn("airport_0") && StoreManager.isOwn("gate_1_3"));
        // With no coins a purchase fails.
        Assert.False(StoreManager.buyProduct("b737_1"));
        StoreManager.giveItem("currency_coins", 1000);
        Assert.True(StoreManager.buyProduct("b737_1"));
        // Buying takes the 600 price off the 1000 coins, and once owned the item's price reads 0.
        Assert.Equal((400, true, 0), (StoreManager.getCash(), StoreManager.isOwn("b737_1"), StoreManager.getItemPrice("b737_1")));
        Assert.False(StoreManager.buyProduct("b737_1"));
        Assert.False(StoreManager.buyProduct("b737_2"));
        // A repeat purchase fails, and a failed purchase takes no coins.
        Assert.Equal((400, false), (StoreManager.getCash(), StoreManager.isOwn("b737_2")));
        // Taking 1000 when 400 are held leaves 0 coins.
        StoreManager.takeItem("currency_coins", 1000);
        Assert.Equal(0, StoreManager.getCash());
    }
}
