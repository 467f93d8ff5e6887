// Stands in for the game's two scene files, Intro and Main: the builders make the objects, the
// components and the field values a scene file holds, and wire the buttons as the scene did.
// Art is left out: blank objects, images and clips take its place.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder lays out one scene in code: it creates GameObjects with Make, adds components with
/// Add, sets their fields, and wires button listeners. Register hands both builders to EngineHost
/// by name, so Register has to run before EngineHost.LoadScene asks for either scene.
/// </summary>
public static class Scenes
{
    /// <summary>An inactive root holding the scene's prefabs, so they never run; their clones do.</summary>
    static GameObject prefabs;

    public static void Register()
    {
        EngineHost.RegisterScene("Intro", BuildIntro);
        EngineHost.RegisterScene("Main", BuildMain);
    }

    /// <summary>
    /// Builds Intro: the service objects first, then a Canvas holding a Splash fade with a Logo
    /// image and a ProgressBar scrollbar, and a separate root holding IntroEvents that is given
    /// references to the splash and the bar.
    /// </summary>
    static void BuildIntro()
    {
        Services();
        GameObject canvas = Make("Canvas");
        Add<Canvas>(canvas);
        // The fade waits 0.5 s and then runs for 1.5 s; FadeDuartion is the component's own field
        // name.
        FadeIn splash = Add<FadeIn>(Make("Splash", canvas));
        splash.DelayTime = 0.5f;
        splash.FadeDuartion = 1.5f;
        Add<Image>(Make("Logo", splash.gameObject));
        // IntroEvents sits on its own root, outside the canvas, and reaches the splash and the bar
        // only through the fields set below.
        IntroEvents intro = Add<IntroEvents>(Make("IntroEvents"));
        intro.FC = splash;
        intro.progressBar = Add<Scrollbar>(Make("ProgressBar", canvas));
        intro.LevelScene = OurScenes.Main;
    }

    /// <summary>The server and store objects; both scenes hold them and keep the first one made.</summary>
    static void Services()
    {
        // Make is called without a parent here, so each call adds new root objects every time a
        // scene is built.
        Add<SaveInServer>(Make("SaveInServer"));
        Add<InitializeSoomla>(Make("InitializeSoomla"));
    }

    /// <summary>
    /// Builds Main in sections: controllers, world, canvas panels, windows, ads and sounds, rides,
    /// then the long field assignments for mainEvents, MovementControl and EnvironmentGenerator.
    /// mainEvents, MovementControl and EnvironmentGenerator are created before any buttons, because
    /// several buttons bind their methods as listeners (me.ShowRides, mc.SetRide, env.HideHelp),
    /// and those need the instances to exist.
    /// </summary>
    static void BuildMain()
    {
        // Objects wake in the order they are made and start in the order their scripts are added:
        // the window controller and SetRate before mainEvents, which reaches both in its Start.
        Services();
        SceneAndWindowController windows = Add<SceneAndWindowController>(Make("SceneAndWindowController"));
        SetRate setRate = Add<SetRate>(Make("SetRateControl"));
        // The comment component shares SetRateControl's object with SetRate and is also handed to
        // it as setRate.Comment further down.
        comment rateComment = Add<comment>(setRate.gameObject);
        rateComment.Market = Market.Bazar;
        rateComment.PackageName = "com.example.runner";
        MSGBox msgBox = Add<MSGBox>(Make("MessageBox"));
        mainEvents me = Add<mainEvents>(Make("mainEvents"));
        AudioSource music = Add<AudioSource>(me.gameObject);
        MovementControl mc = Add<MovementControl>(Make("MovementControl"));
        EnvironmentGenerator env = Add<EnvironmentGenerator>(Make("EnvironmentGenerator"));
        // The static prefabs field is reassigned on every Main build. It must be set before any
        // MakeSegment, MakeObstacle, MakePickup, MakeRide or MakeBoss call, because they all read
        // it as the parent.
        prefabs = Make("Prefabs");
        prefabs.SetActive(false);

        // ---- camera, light, ground ----
        GameObject camera = Make("MainCamera", null, 10, 3, -10);
        // Unity's Camera.main looks the camera up by this tag.
        camera.tag = "MainCamera";
        Camera cam = Add<Camera>(camera);
        Animator cameraAnim = Add<Animator>(camera);
        Add<AnimationEvents>(camera);
        Add<FPSCartoon>(camera);
        Light light = Add<Light>(Make("DirectionalLight"));
        // The ground box is centred at x 100 and is 300 wide, so it spans x -50 to 250. With
        // height 1 at y -0.5 its top is at y 0. The ceiling at 10.5 spans y 10 to 11, which leaves
        // y 0 to 10 between them.
        GameObject ground = Make("Ground", null, 100, -0.5f, 0);
        ground.tag = "Ground";
        Box(ground, 300, 1, 20);
        Box(Make("Ceiling", null, 100, 10.5f, 0), 300, 1, 20);

        // ---- the player (the deer), the start car and the shadow ----
        GameObject player = Make("Player", null, 10, 0.5f, 0);
        player.tag = "Player";
        // Turning 90 degrees about y points the object's forward axis along +x, toward where the
        // spawn points (x 40) and the end point (x 150) lie.
        player.transform.eulerAngles = new Vector3(0, 90, 0);
        Animator playerAnim = Add<Animator>(player);
        playerAnim.enabled = false;
        Add<Rigidbody>(player);
        // A capsule of height 1 centred at y 0.5 reaches from y 0 to 1, so the player stands on
        // the ground top.
        CapsuleCollider capsule = Add<CapsuleCollider>(player);
        capsule.radius = 0.3f;
        capsule.height = 1;
        Add<PlayerMovment>(player);
        Add<AnimationEvents>(player);
        // HeadRay is a child 0.4 above the player's origin, inside the top half of the capsule.
        Add<HeadRayLocation>(player).Location = Make("HeadRay", player, 0, 0.4f, 0);
        GameObject tasbih = Make("Tasbih", player);

        // PrideStart is a root at x -10, 20 units behind the player's x 10.
        GameObject pride = Make("PrideStart", null, -10, 0, 0);
        Add<Animator>(pride).enabled = false;
        AudioSource prideSound = Add<AudioSource>(pride);
        // Clip creates 1000 samples per second, so this 3 s clip holds 3000 samples; the source is
        // left disabled.
        prideSound.clip = Clip("PrideEngine", 3);
        prideSound.enabled = false;
        Add<AnimationEvents>(pride);

        // The shadow starts under the player's x, 0.01 above the ground top at y 0.
        ShadowControl shadow = Add<ShadowControl>(Make("Shadow", null, 10, 0.01f, 0));
        shadow.Target = player;
        shadow.ShadowRange = new Vector2(0, 1);

        // ---- canvas: sky, header, menu, shop, play screen ----
        GameObject canvas = Make("Canvas");
        Add<Canvas>(canvas);
        GameObject sky = Make("Sky", canvas);
        // DayNight is a world root rather than a canvas child. It drives the light and the three
        // sky images made under Sky.
        DayNightControl dayNight = Add<DayNightControl>(Make("DayNight"));
        dayNight.L = light;
        dayNight.DayLightIntensity = 1;
        dayNight.NightLightIntensity = 0.3f;
        dayNight.DayLightColor = Color.white;
        dayNight.NightLightColor = new Color(0.4f, 0.4f, 0.7f, 1);
        dayNight.DayFog = new Color(0.8f, 0.8f, 0.7f, 1);
        dayNight.NightFog = new Color(0.1f, 0.1f, 0.2f, 1);
        dayNight.DaySky = Add<RawImage>(Make("DaySky", sky));
        dayNight.NightSky = Add<RawImage>(Make("NightSky", sky));
        // Alpha 0 makes the night sky image fully transparent at the start, so only the day sky
        // shows.
        dayNight.NightSky.color = new Color(1, 1, 1, 0);
        dayNight.SkyFog = Add<RawImage>(Make("SkyFog", sky));

        // ShowCG goes on the canvas object itself. Its button fields are arrays, so each single
        // button is wrapped in a one-element array.
        ShowCG header = Add<ShowCG>(canvas);
        header.CurrentScale = Scale._100;
        // Hidden deactivates the object and returns it, so a panel is made and hidden in one
        // expression. Every child made under it stays invisible until the panel is shown.
        GameObject uiCoinGem = Hidden(Make("UICoinGem", canvas));
        header.txtCoin = MakeText("txtCoin", uiCoinGem);
        header.txtGem = MakeText("txtGem", uiCoinGem);
        header.btnGotoCoin = new[] { MakeButton("btnCoinShop", uiCoinGem) };
        header.btnGotoGem = new[] { MakeButton("btnGemShop", uiCoinGem) };

        GameObject uiMenu = Hidden(Make("UIMenu", canvas));
        Button btnStart = MakeButton("btnStart", uiMenu);
        // The listener is bound to the method on this mainEvents instance. btnStart above is made
        // without a listener and is only handed to mainEvents as a field.
        MakeButton("btnShowRides", uiMenu, me.ShowRides);
        MakeButton("btnScore", uiMenu, me.ShowScore);
        Toggle tglSound = MakeToggle("tglSound", uiMenu);
        GameObject nextRecordMeter = Hidden(Make("NextRecordMeter", uiMenu));
        Text txtNextMeterCaption = MakeText("txtNextMeterCaption", nextRecordMeter);
        Text txtNextMeter = MakeText("txtNextMeter", nextRecordMeter);

        GameObject uiRides = Hidden(Make("UIRides", canvas));
        Button btnNextRide = MakeButton("btnNextRide", uiRides);
        Button btnPrevRide = MakeButton("btnPrevRide", uiRides);
        // TextAnimation goes on the same object as the txtDescription Text, and that object is
        // what mainEvents receives.
        TextAnimation txtDescription = Add<TextAnimation>(MakeText("txtDescription", uiRides).gameObject);
        GameObject pricePanel = Make("PricePanel", uiRides);
        Text txtPrice = MakeText("txtPrice", pricePanel);
        Button btnBuy = MakeButton("btnBuy", uiRides);
        Toggle tglUse = MakeToggle("tglUse", uiRides);
        tglUse.isOn = false;
        MakeButton("btnHideRides", uiRides, me.HideRides);
        // ShowRidesLocation is a hidden world root at z -20, not a canvas child, and it carries
        // TouchRotate.
        GameObject showRidesLocation = Hidden(Make("ShowRidesLocation", null, 0, 0, -20));
        Add<TouchRotate>(showRidesLocation);

        GameObject uiPlay = Hidden(Make("UIPlay", canvas));
        MakeButton("btnPause", uiPlay, me.Pause);
        Text showMeter = MakeText("ShowMeter", uiPlay);
        Text showRecordMeter = MakeText("ShowRecordMeter", uiPlay);
        Text txtRecord = MakeText("txtRecord", uiPlay);
        Text txtSpeed = MakeText("txtSpeed", uiPlay);
        Text txtCoinPlay = MakeText("txtCoinPlay", uiPlay);
        Text txtGemPlay = MakeText("txtGemPlay", uiPlay);
        GameObject nextRecordInPlay = Hidden(Make("NextRecordMeterInPlay", uiPlay));
        Text txtNextMeterInPlayCaption = MakeText("txtNextMeterInPlayCaption", nextRecordInPlay);
        Text txtNextMeterInPlay = MakeText("txtNextMeterInPlay", nextRecordInPlay);
        // Forghon and RideReuse use 5/15 and 2/10 for InUseTime/DisableTime, and their clock fills
        // start at 1 and 0. Forghon's click calls mc.SetRide(4), and index 4 is the one index left
        // out of env.IndexOfRides below.
        clockButton forghon = MakeClockButton("Forghon", uiPlay, 5, 15, 1);
        forghon.btn.onClick.AddListener(() => mc.SetRide(4));
        clockButton rideReuse = MakeClockButton("RideReuse", uiPlay, 2, 10, 0);
        // RideReuse starts inactive as well as non-interactable, so clicking it finds no active
        // button until something shows it.
        rideReuse.gameObject.SetActive(false);
        ProgressBarControl shieldBar = MakeBar("Shield", uiPlay);
        ProgressBarControl reloadBar = MakeBar("Reload", uiPlay);
        Image reShield = MakeImage("ReShield", uiPlay);
        // The help panel is hidden inside UIPlay, and its close button calls env.HideHelp.
        GameObject helpPanel = Hidden(Make("HelpPanel", uiPlay));
        MakeButton("btnHelpClose", helpPanel, env.HideHelp);
        GameObject reviveCounter = Hidden(Make("ReviveCounter", uiPlay));
        // The revive counter text starts at "3", and AnimationEvents on the counter's object is
        // handed to MovementControl as ReviveAE.
        MakeText("txtReviveCounter", reviveCounter, "3");
        AnimationEvents reviveEvents = Add<AnimationEvents>(reviveCounter);

        // ---- windows ----
        var windowList = new List<InnerWindows>();
        var backButtons = new List<Button>();
        // Window makes a hidden canvas child and records it under its own name in windowList,
        // which becomes windows.Windows further down. Player.Show lists a window as open by
        // reading that array.
        GameObject Window(string name)
        {
            GameObject w = Hidden(Make(name, canvas));
            windowList.Add(new InnerWindows { RootName = name, Window = w });
            return w;
        }

        GameObject rateWindow = Window("SetRate");
        setRate.SetRateObject = rateWindow;
        setRate.Comment = rateComment;
        // btnComment hides whichever window is active through the controller.
        setRate.btnComment = MakeButton("btnComment", rateWindow, windows.HideActiveWindow);
        // Every window gets its own object named btnBack. Player.Click only sees objects active in
        // the hierarchy, so with the windows hidden, "click btnBack" reaches the button of the
        // window that is open.
        backButtons.Add(MakeButton("btnBack", rateWindow));

        // The message box adds its window itself (MSGBox.Initilize).
        GameObject msgWindow = Hidden(Make("MSGBox", canvas));
        msgBox.MSG = msgWindow;
        msgBox.txtShow = MakeText("txtShow", msgWindow);
        // The message text area is sized 400 by 200.
        msgBox.txtShow.rectTransform.sizeDelta = new Vector2(400, 200);
        msgBox.btnAction = MakeButton("btnAction", msgWindow);
        // The action button's caption is a child of the button's own object.
        msgBox.btnActionText = MakeText("txtAction", msgBox.btnAction.gameObject);

        GameObject coinWindow = Window("Coin");
        // The loop variable is copied into index because the lambdas would otherwise all read the
        // final i (4). Copied, btnGem2Coin0 to btnGem2Coin3 call ConvertGem2Coin(0) to (3).
        for (int i = 0; i < 4; i++)
        {
            int index = i;
            MakeButton("btnGem2Coin" + i, coinWindow, () => me.ConvertGem2Coin(index));
        }
        Button btnPlayFreeCoin = MakeButton("btnPlayFreeCoin", coinWindow);
        Text txtError = MakeText("txtError", coinWindow);
        backButtons.Add(MakeButton("btnBack", coinWindow));

        GameObject gemWindow = Window("Gem");
        // The gem buttons run from 1, so btnBuyGem1 to btnBuyGem8 call BuyGem(1) to BuyGem(8).
        for (int i = 1; i <= 8; i++)
        {
            int type = i;
            MakeButton("btnBuyGem" + i, gemWindow, () => me.BuyGem(type));
        }
        backButtons.Add(MakeButton("btnBack", gemWindow));

        GameObject scoreWindow = Window("Score");
        Tabs tabs = Add<Tabs>(scoreWindow);
        // A single row template, parked under prefabs, is shared by all six grids.
        GameObject row = MakeRow();
        string[] tabNames = { "Score", "BestMeter", "TotalMeter" };
        var panels = new GameObject[3];
        var tabButtons = new Toggle[3];
        var grids = new GridView[6];
        // For tab i the loop makes a toggle, a panel and two grids. Only tab 0 starts on with its
        // panel active. The current-user grid goes to slot 2i and the full list to 2i+1; for i = 1
        // that gives tglBestMeter, BestMeterPanel, grids[2] = GVCurrentUserBestMeter and grids[3]
        // = GVBestMeter.
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            tabButtons[i] = MakeToggle("tgl" + tabNames[i], scoreWindow);
            tabButtons[i].isOn = i == 0;
            // The listener ignores v, so SetPanel(index) runs whenever that toggle changes,
            // whether it turned on or off.
            tabButtons[i].onValueChanged.AddListener(v => tabs.SetPanel(index));
            panels[i] = Make(tabNames[i] + "Panel", scoreWindow);
            panels[i].SetActive(i == 0);
            grids[2 * i] = MakeGrid("GVCurrentUser" + tabNames[i], panels[i], row, true);
            grids[2 * i + 1] = MakeGrid("GV" + tabNames[i], panels[i], row, false);
        }
        tabs.TabsContent = panels;
        tabs.TabButtons = tabButtons;
        backButtons.Add(MakeButton("btnBack", scoreWindow));

        GameObject lowCoinWindow = Window("LowCoin");
        // The go-to buttons inside LowCoin and LowGem are kept apart from the header's own shop
        // buttons, in the WithBack arrays.
        header.btnGotoCoinWithBack = new[] { MakeButton("btnGotoCoin", lowCoinWindow) };
        backButtons.Add(MakeButton("btnBack", lowCoinWindow));
        GameObject lowGemWindow = Window("LowGem");
        header.btnGotoGemWithBack = new[] { MakeButton("btnGotoGem", lowGemWindow) };
        backButtons.Add(MakeButton("btnBack", lowGemWindow));
        // The array is taken after the last btnBack is added. It holds six buttons, from SetRate,
        // Coin, Gem, Score, LowCoin and LowGem; Pause, GameOver and GameFinish have none.
        header.btnBack = backButtons.ToArray();

        GameObject pauseWindow = Window("Pause");
        MakeButton("btnContinue", pauseWindow, me.Continue);
        MakeButton("btnReplay", pauseWindow, me.Replay);
        MakeButton("btnHome", pauseWindow, me.Home);

        GameObject gameOverWindow = Window("GameOver");
        mc.txtPriceGameOver = MakeText("txtPriceGameOver", gameOverWindow);
        // The game-over clock's FillSecond is 5, and its Clock image is a child of the clock's own
        // object.
        mc.ClockGameOver = Add<ClockControl>(Make("ClockGameOver", gameOverWindow));
        mc.ClockGameOver.FillSecond = 5;
        mc.ClockGameOver.Clock = MakeImage("Clock", mc.ClockGameOver.gameObject);
        mc.BtnVideo = MakeButton("btnVideo", gameOverWindow);
        mc.BtnResume = MakeButton("btnResume", gameOverWindow);
        mc.BtnCloseGameOver = MakeButton("btnCloseGameOver", gameOverWindow);

        GameObject gameFinishWindow = Window("GameFinish");
        mc.txtMeter = MakeText("txtMeter", gameFinishWindow);
        mc.txtCoinLevel = MakeText("txtCoinLevel", gameFinishWindow);
        mc.txtGemLevel = MakeText("txtGemLevel", gameFinishWindow);
        mc.txtScore = MakeText("txtScore", gameFinishWindow);
        mc.txtMeterBest = MakeText("txtMeterBest", gameFinishWindow);
        mc.txtMeterBestTotal = MakeText("txtMeterBestTotal", gameFinishWindow);
        mc.txtCoinLevelBest = MakeText("txtCoinLevelBest", gameFinishWindow);
        mc.txtGemLevelBest = MakeText("txtGemLevelBest", gameFinishWindow);
        mc.txtScoreBest = MakeText("txtScoreBest", gameFinishWindow);
        MakeButton("btnReplay", gameFinishWindow, me.Replay);
        MakeButton("btnHome", gameFinishWindow, me.Home);
        // The array is taken after the last Window call: SetRate, Coin, Gem, Score, LowCoin,
        // LowGem, Pause, GameOver and GameFinish. A window made through Window after this line
        // would not reach the controller.
        windows.Windows = windowList.ToArray();

        // ---- ads and sounds ----
        TapsellControl tapsell = Add<TapsellControl>(Make("TapsellControl"));
        // The video button and txtError are the ones made in the Coin window, so this component
        // acts through that window's objects.
        tapsell.btnShowVideo = btnPlayFreeCoin;
        tapsell.Key = "tapsell-key";
        tapsell.MinimumAward = 1;
        tapsell.CoinAmount = new SellPrice { Type = Currency.Coin, Value = 0.5 };
        tapsell.txtError = txtError;
        AdadShow adad = Add<AdadShow>(Make("AdadShow"));
        adad.VerticalPosition = VPosition.bottom;
        adad.HorizontalPosition = HPosition.center;

        // The AudioSource goes on PlayerSoundControl's own object, next to it.
        PlayerSoundControl sounds = Add<PlayerSoundControl>(Make("PlayerSoundControl"));
        Add<AudioSource>(sounds.gameObject);
        sounds.CloselyBoss = Clip("CloselyBoss", 1);
        sounds.Fosh = Clip("Fosh", 1);
        sounds.MotorJump = Clip("MotorJump", 0.5f);
        sounds.Paresh = Clip("Paresh", 0.5f);
        sounds.Die = Clip("Die", 1);
        sounds.Revive = Clip("Revive", 1);
        // There are seven ride sound entries, Ride0 to Ride6, one per ride built below. Each holds
        // a single 1 s clip.
        sounds.RideSounds = new RideSound[7];
        for (int i = 0; i < 7; i++)
            sounds.RideSounds[i] = new RideSound { Sounds = new[] { Clip("Ride" + i, 1) } };

        // ---- rides: the ones the player mounts, and their shop previews ----
        var rides = new GameObject[7];
        // Health is taken per ride index, and only ride 2 gets reShield. For example, Ride5 gets
        // health 3 without reShield.
        int[] health = { 2, 1, 3, 2, 1, 3, 3 };
        for (int i = 0; i < 7; i++)
            rides[i] = MakeRide(i, health[i], i == 2);
        string[] descriptions =
        {
            "موتور: با دو لمس دو بار می‌پرد",
            "بالن: تا وقتی نگه داری بالا می‌رود",
            "هواپیما: لمس کن تا پایین بیاید",
            "ماشین: پرش بلندتر",
        };
        // Only four shop previews are built, and descriptions and prices each hold four entries.
        // The loop bound must not pass either array's length, or it throws
        // IndexOutOfRangeException.
        double[] prices = { 2, 5, 10, 3 };
        var ridesShow = new RideInformation[4];
        for (int i = 0; i < 4; i++)
            ridesShow[i] = new RideInformation
            {
                Name = "Ride" + i,
                RidesShow = Make("RideShow" + i, prefabs),
                Description = descriptions[i],
                Prices = new SellPrice { Type = Currency.Coin, Value = prices[i] },
                reusePrice = 1,
                reuseTime = 10,
            };

        // ---- mainEvents ----
        me.CurrentScale = Scale._100;
        // The same player object is given to JavadPlayer and Javad. JavadPlayerLocation is a
        // Vector3 struct, so it keeps a copy of the starting position (10, 0.5, 0) taken at build
        // time.
        me.JavadPlayer = player;
        me.JavadPlayerLocation = player.transform.position;
        me.Javad = player;
        me.JavadShadow = shadow;
        me.TasbihJavad = tasbih;
        me.JavadAnim = playerAnim;
        me.PrideStart = pride;
        me.ShowRidesLocation = showRidesLocation;
        me.UICoinGem = uiCoinGem;
        me.UIPlay = uiPlay;
        me.btnStart = btnStart;
        me.UIMenu = uiMenu;
        me.UIRides = uiRides;
        me.btnNextRide = btnNextRide;
        me.btnPrevRide = btnPrevRide;
        me.RidesShow = ridesShow;
        me.txtPrice = txtPrice;
        me.txtDescription = txtDescription;
        me.PricePanel = pricePanel;
        me.btnBuy = btnBuy;
        me.tglUse = tglUse;
        me.CameraAnim = cameraAnim;
        me.tbScore = tabs;
        // These six assignments follow the loop's slots: even indices are the current-user grids
        // and odd indices the full lists, for Score, BestMeter and TotalMeter in turn.
        me.GVCurrentUserScore = grids[0];
        me.GVScore = grids[1];
        me.GVCurrentUserBestMeter = grids[2];
        me.GVBestMeter = grids[3];
        me.GVCurrentUserTotalMeter = grids[4];
        me.GVTotalMeter = grids[5];
        me.BeforAfterCurrent = 2;
        me.SoundControls = new[] { tglSound };
        me.MasterGroup = new AudioMixer();
        me.MenuMusic = Clip("MenuMusic", 30);
        me.Transitoion = Clip("Transition", 2);
        me.PlayMusic = Clip("PlayMusic", 30);
        me.NextRecordMeter = nextRecordMeter;
        me.txtNextMeterCaption = txtNextMeterCaption;
        me.txtNextMeter = txtNextMeter;
        me.NextRecordMeterInPlay = nextRecordInPlay;
        me.txtNextMeterInPlay = txtNextMeterInPlay;
        me.txtNextMeterInPlayCaption = txtNextMeterInPlayCaption;

        // ---- MovementControl ----
        mc.defaultPlayerPosition = Make("DefaultPlayerPosition", null, 10, 0.5f, 0);
        mc.Player = player;
        mc.Rides = rides;
        // Each particle is a blank object under prefabs that carries Destroy with LongTime 1.
        mc.ParticleRide = MakeParticle("RideParticle");
        mc.Shield = shieldBar;
        mc.Reload = reloadBar;
        mc.Forghon = forghon;
        mc.RideReuse = rideReuse;
        mc.ReShield = reShield;
        mc.txtCoin = txtCoinPlay;
        mc.txtGem = txtGemPlay;
        mc.ReviveCounter = reviveCounter;
        mc.ReviveAE = reviveEvents;
        mc.GemForDie = new[] { 0.02, 0.05, 0.1, 0.2 };
        mc.CoinParticle = MakeParticle("CoinParticle");
        mc.GemParticle = MakeParticle("GemParticle");
        mc.ObsParticle = MakeParticle("ObsParticle");
        mc.ReviveParticle = MakeParticle("ReviveParticle");
        mc.SoundChannel = new AudioMixerGroup();
        mc.CoinSound = Clip("CoinSound", 0.5f);
        mc.GemSound = Clip("GemSound", 0.5f);
        mc.ObsSound = Clip("ObsSound", 0.5f);

        // ---- the world ----
        env.Pause = true;
        env.HelpPanel = helpPanel;
        // The four spawn anchors are roots at x 40, 30 units ahead of the player's x 10. Obstacles
        // and stars sit at y 0.5; bonus ride and boss anchors sit at y 0.
        env.ObstaclesLocation = Make("ObstaclesLocation", null, 40, 0.5f, 0);
        env.StarLocation = Make("StarLocation", null, 40, 0.5f, 0);
        env.BonusRideLocation = Make("BonusRideLocation", null, 40, 0, 0);
        env.BossLocation = Make("BossLocation", null, 40, 0, 0);
        env.ParentsObject = Make("ParentsObject");
        env.DustStrom = Hidden(Make("DustStorm"));
        // The end point is a root at x 150.
        env.EndScenePoint = Make("EndScenePoint", null, 150, 0, 0);
        env.ShowMeter = showMeter;
        env.ShowRecordMeter = showRecordMeter;
        env.LeftShowMeter = MakeText("LeftShowMeter", uiPlay);
        env.RightShowMeter = MakeText("RightShowMeter", uiPlay);
        env.txtSpeed = txtSpeed;
        env.txtRecord = txtRecord;
        env.NextRecord = nextRecordInPlay;
        env.txtNextRecord = txtNextMeterInPlay;
        env.MeterToShow = new List<int>();
        env.RepeatBetween = true;
        env.cam = cam;
        env.DayNight = dayNight;
        env.VariationDayNight = Range(0, 200);
        env.VariationCreateObs = Range(0, 20);
        env.VariationCreateCompoenent = Range(0, 10);
        env.VariationCreateAtmosphericObstacles = Range(0, 40);
        env.VariationCreateAtmosphericObstaclesHeight = Range(2, 3);
        env.DistanceCoinCreate = Range(5, 10);
        env.DistanceComponentsCreate = Range(0, 10);
        // Three speed bands, 30, 35 and 40, each with a larger spawn distance and coin spacing
        // than the last.
        env.ObsPerSpeed = new[]
        {
            new CreateObAccordingSpeed { Speed = 30, Distance = 40, DistanceCoin = Range(5, 10) },
            new CreateObAccordingSpeed { Speed = 35, Distance = 45, DistanceCoin = Range(6, 12) },
            new CreateObAccordingSpeed { Speed = 40, Distance = 50, DistanceCoin = Range(8, 14) },
        };
        // Seven heights, one per ride index 0 to 6, matching the rides array.
        env.HeightAccordingRide = new float[] { 3, 8, 8, 4, 3, 3, 3 };
        // AddComponent returns the script, so .gameObject turns the expression back into the
        // pickup object that now carries its pick-up script. The coin sits at y 0.5; the bonus gem
        // and bonus ride sit at y 0.
        env.Coins = new[] { MakePickup("Coin", 0.5f).AddComponent<getCoin>().gameObject };
        env.StarForRecord = MakePickup("Star", 0.5f).AddComponent<getStar>().gameObject;
        env.GenerateGem = true;
        env.BonusGem = MakePickup("BonusGem", 0).AddComponent<getGem>().gameObject;
        env.VariationGem = Range(300, 600);
        env.GenerateBonusRide = true;
        GameObject bonusRide = MakePickup("BonusRide", 0);
        bonusRide.tag = "Bonus";
        // MakePickup returns the object rather than its collider, so the box is fetched again and
        // grown from the 0.6 cube to 1 by 2 by 1.
        bonusRide.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        Add<setRide>(bonusRide);
        env.BonusRide = bonusRide;
        // The bonus ride draws from indices 0, 1, 2, 3, 5 and 6, leaving 4 to the Forghon button.
        env.IndexOfRides = new[] { 0, 1, 2, 3, 5, 6 };
        env.VariationBonus = Range(200, 400);
        // The alarm is a prefab holding an Icon image, and its Destroy component has LongTime 1.5.
        GameObject alarm = Make("AtomAlarm", prefabs);
        MakeImage("Icon", alarm);
        Add<Destroy>(alarm).LongTime = 1.5f;
        env.AtomAlarm = alarm;
        // One boss entry, built by MakeBoss.
        env.Bosses = new List<BossGenerate> { new BossGenerate { Name = "Boss", Meter = 300, MeterToDie = 200, Boss = MakeBoss() } };

        // Each decoration prefab is used once in City's four lists. Desert gets empty arrays for
        // the same lists, not nulls.
        GameObject[] decorations = { Make("Sign", prefabs), Make("Alley", prefabs), Make("Tree", prefabs), Make("Lamp", prefabs) };
        // MakeObstacle builds the bird with a solid box, which is then switched to a trigger and
        // given obsCollision. The single bird prefab is shared by both worlds, and Desert's chance
        // for it is 0.
        GameObject bird = MakeObstacle("Bird", 1);
        bird.GetComponent<BoxCollider>().isTrigger = true;
        Add<obsCollision>(bird);
        // Every MakeSegment call builds a separate prefab with its own EndPoint and slot children,
        // so FirstSegment and each world's start, middle and end pieces are distinct objects.
        env.FirstPrefab = MakeSegment("FirstSegment");
        env.Worlds = new[]
        {
            new WorldType
            {
                // The two worlds fill the same fields. Desert alone sets Storm and has one middle
                // segment, one obstacle and no decorations.
                Name = "City",
                Range = new CreateCountPart { From = 3, To = 6 },
                DayFog = new Color(0.8f, 0.8f, 0.7f, 1),
                NightFog = new Color(0.1f, 0.1f, 0.2f, 1),
                StartFog = 20,
                EndFog = 120,
                StartPrefab = MakeSegment("CityStart"),
                GeneratePrefabs = new[] { MakeSegment("CityA"), MakeSegment("CityB") },
                EndPrefab = MakeSegment("CityEnd"),
                Obstacles = new[] { MakeObstacle("Barrier", 1), MakeObstacle("Truck", 3) },
                AtmosphericObstacle = bird,
                ChanceAtmosphericObstacle = 20,
                AberPiade = new[] { decorations[0] },
                Koche = new[] { decorations[1] },
                Others = new[] { decorations[2] },
                OthersLabeKhiabon = new[] { decorations[3] },
            },
            new WorldType
            {
                Name = "Desert",
                Range = new CreateCountPart { From = 2, To = 4 },
                DayFog = new Color(0.9f, 0.7f, 0.5f, 1),
                NightFog = new Color(0.2f, 0.1f, 0.1f, 1),
                StartFog = 10,
                EndFog = 80,
                Storm = true,
                StartPrefab = MakeSegment("DesertStart"),
                GeneratePrefabs = new[] { MakeSegment("DesertA") },
                EndPrefab = MakeSegment("DesertEnd"),
                Obstacles = new[] { MakeObstacle("Rock", 1) },
                AtmosphericObstacle = bird,
                ChanceAtmosphericObstacle = 0,
                AberPiade = new GameObject[0],
                Koche = new GameObject[0],
                Others = new GameObject[0],
                OthersLabeKhiabon = new GameObject[0],
            },
        };
    }

    // ---- prefabs ----

    /// <summary>A 50 m stretch of road; its EndPoint's Point is a child at the far end, which removes the stretch once it has scrolled past 0.</summary>
    static GameObject MakeSegment(string name)
    {
        GameObject segment = Make(name, prefabs);
        // EndPoint is a child at local x 50, the far end of the stretch.
        GameObject point = Make("EndPoint", segment, 50, 0, 0);
        // DestroyEndPoint sits on the child point, while EndPoint on the segment root holds a
        // reference to that child.
        Add<DestroyEndPoint>(point);
        Add<EndPoint>(segment).Point = point;
        ComponentsLocation slots = Add<ComponentsLocation>(segment);
        // Each slot list gets one child, at local x 10, 25, 35 and 45 and at z 3, 5, 4 and 2. All
        // four stay inside the 50-long stretch, and the four lists match the four decoration lists
        // of WorldType.
        slots.AberPiade = new[] { Make("AberPiade", segment, 10, 0, 3) };
        slots.Koche = new[] { Make("Koche", segment, 25, 0, 5) };
        slots.Others = new[] { Make("Others", segment, 35, 0, 4) };
        slots.OthersLabeKhiabon = new[] { Make("OthersLabeKhiabon", segment, 45, 0, 2) };
        return segment;
    }

    /// <summary>A solid obstacle tagged Obstacle that scrolls with the road.</summary>
    static GameObject MakeObstacle(string name, float length)
    {
        // At y 0.5 with box height 1, the obstacle's bottom rests on the ground top at y 0. Length
        // runs along x, so Truck is 3 long, and the same value goes into ObstaclesControl.Lenght.
        GameObject obstacle = Make(name, prefabs, 0, 0.5f, 0);
        obstacle.tag = "Obstacle";
        Box(obstacle, length, 1, 1);
        Add<ObstaclesControl>(obstacle).Lenght = length;
        Add<MoveObject>(obstacle);
        return obstacle;
    }

    /// <summary>A trigger that scrolls with the road; the caller adds what picking it up does.</summary>
    static GameObject MakePickup(string name, float y)
    {
        GameObject pickup = Make(name, prefabs, 0, y, 0);
        // Box returns the collider, which lets isTrigger be set in the same statement on the 0.6
        // cube.
        Box(pickup, 0.6f, 0.6f, 0.6f).isTrigger = true;
        Add<MoveObject>(pickup);
        return pickup;
    }

    static GameObject MakeParticle(string name)
    {
        // A blank placeholder parked under prefabs, with Destroy set to LongTime 1.
        GameObject particle = Make(name, prefabs);
        Add<Destroy>(particle).LongTime = 1;
        return particle;
    }

    /// <summary>A ride facing the run, tagged Player so pick-ups count while riding; the deer sits on its Seat.</summary>
    static GameObject MakeRide(int index, int health, bool reShield)
    {
        // Rides are named Ride0 to Ride6, the same names as the sound clips. Each faces +x like
        // the player and has a 1.2 by 1 by 1.2 box.
        GameObject ride = Make("Ride" + index, prefabs);
        ride.tag = "Player";
        ride.transform.eulerAngles = new Vector3(0, 90, 0);
        Add<Rigidbody>(ride);
        Box(ride, 1.2f, 1, 1.2f);
        Add<CollisionControl>(ride);
        BaseRideControl control = Add<BaseRideControl>(ride);
        control.InitializeHealth = health;
        control.ReShield = reShield;
        // The Seat child is 0.5 above the ride's origin, and the ride's HeadRay is 1 above it.
        Add<playerLocation>(ride).Location = Make("Seat", ride, 0, 0.5f, 0);
        Add<HeadRayLocation>(ride).Location = Make("HeadRay", ride, 0, 1, 0);
        Add<Animator>(ride);
        return ride;
    }

    /// <summary>
    /// The boss: it holds its place against the scrolling (its animation did), and throws rocks
    /// along the ground and bombs from the sky toward the player.
    /// </summary>
    static GameObject MakeBoss()
    {
        GameObject boss = Make("Boss", prefabs);
        Add<Animator>(boss);
        // SpeedFactor is -1 for the boss, while the obstacles and pick-ups keep MoveObject's
        // default.
        Add<MoveObject>(boss).SpeedFactor = -1;
        BossShooter shooter = Add<BossShooter>(boss);
        shooter.Preiod = 2;
        // Both throw points are 1 unit behind the boss on x and turned -90 about y, so their
        // forward axis points along -x, toward the lower x where the player starts. One is at y
        // 0.5 and the other at y 5.
        shooter.Location1 = Make("ThrowGround", boss, -1, 0.5f, 0);
        shooter.Location1.transform.eulerAngles = new Vector3(0, -90, 0);
        shooter.Location2 = Make("ThrowSky", boss, -1, 5, 0);
        shooter.Location2.transform.eulerAngles = new Vector3(0, -90, 0);
        // Each throw point gets a one-element array holding its own thrown prefab.
        shooter.ObsLoc1 = new[] { MakeThrown("BossRock") };
        shooter.ObsLoc2 = new[] { MakeThrown("BossBomb") };
        return boss;
    }

    /// <summary>What the boss throws: a falling obstacle, gone after a few seconds.</summary>
    static GameObject MakeThrown(string name)
    {
        GameObject thrown = Make(name, prefabs);
        thrown.tag = "Obstacle";
        Box(thrown, 0.8f, 0.8f, 0.8f);
        Add<ObstaclesControl>(thrown).Lenght = 0.8f;
        // The Rigidbody lets the thrown object fall under physics, and Destroy removes it after
        // LongTime 6.
        Add<Rigidbody>(thrown);
        Add<Destroy>(thrown).LongTime = 6;
        return thrown;
    }

    /// <summary>A leaderboard row: rank, name and value texts and one button.</summary>
    static GameObject MakeRow()
    {
        GameObject row = Make("Row", prefabs);
        // The row's Image sets the row to 300 by 30. Its three texts and one button are children,
        // and images is an empty array rather than null.
        Add<Image>(row).rectTransform.sizeDelta = new Vector2(300, 30);
        rowControl control = Add<rowControl>(row);
        control.texts = new[] { MakeText("txtRank", row), MakeText("txtName", row), MakeText("txtValue", row) };
        control.images = new RawImage[0];
        control.buttons = new[] { MakeButton("btnRow", row) };
        return row;
    }

    // ---- UI parts ----

    /// <summary>A GridView: rows go under its Content, whose first child, the fetch button, stays.</summary>
    static GridView MakeGrid(string name, GameObject parent, GameObject row, bool currentUser)
    {
        // Content is a child of the grid with a RectTransform sized 300 by 40, and the fetch
        // button is its first child.
        GridView grid = Add<GridView>(Make(name, parent));
        GameObject content = Make("Content", grid.gameObject);
        Add<RectTransform>(content).sizeDelta = new Vector2(300, 40);
        grid.ScrollContent = content;
        // The ternary binds looser than +, so only the false branch gets the suffix. "GVScore"
        // yields btnFetchScore, and every current-user grid gets btnFetchCurrent. Substring(2)
        // relies on every full grid name starting with two characters, "GV".
        grid.FetchRecordsButton = MakeButton(currentUser ? "btnFetchCurrent" : "btnFetch" + name.Substring(2), content);
        grid.FetchCaption = MakeText("txtFetch", grid.FetchRecordsButton.gameObject);
        // Current-user grids set DontShowButtenFech to true, and full lists set it to false.
        grid.DontShowButtenFech = currentUser;
        grid.MaximumRecords = 100;
        grid.RowTemplate = row;
        grid.EvenRow = Color.white;
        grid.OddRow = new Color(0.9f, 0.9f, 0.9f, 1);
        grid.HighLight = Color.yellow;
        // The message panel starts hidden as a child of the grid.
        grid.MessagePanel = Hidden(Make("Message", grid.gameObject));
        grid.txtMessage = MakeText("txtMessage", grid.MessagePanel);
        return grid;
    }

    /// <summary>A cooldown button, not interactable until the game enables it.</summary>
    static clockButton MakeClockButton(string name, GameObject parent, float inUseTime, float disableTime, float fill)
    {
        // The button starts non-interactable with CurrentState Disable. Player.Click reports such
        // a button as not interactable instead of pressing it.
        Button button = MakeButton(name, parent);
        button.interactable = false;
        clockButton clock = Add<clockButton>(button.gameObject);
        clock.btn = button;
        clock.InUseTime = inUseTime;
        clock.DisableTime = disableTime;
        clock.CurrentState = State.Disable;
        clock.ImageToClock = MakeImage("Clock", button.gameObject);
        // The clock image's fillAmount starts at the caller's value, 1 or 0 here. The two Back
        // children start hidden.
        clock.ImageToClock.fillAmount = fill;
        clock.Back01 = Hidden(Make("Back01", button.gameObject));
        clock.Back02 = Hidden(Make("Back02", button.gameObject));
        return clock;
    }

    static ProgressBarControl MakeBar(string name, GameObject parent)
    {
        // The bar's root starts hidden. Its Slider is a child, and the Fill image is a child of
        // the slider.
        ProgressBarControl bar = Add<ProgressBarControl>(Hidden(Make(name, parent)));
        bar.Progress = Add<Slider>(Make("Slider", bar.gameObject));
        bar.FillProgress = MakeImage("Fill", bar.Progress.gameObject);
        return bar;
    }

    // ---- helpers ----

    public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        // Every object starts as a root; a parent is attached only when one is given.
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        // The position is set as local after parenting. For a root it is the world position, and
        // it defaults to the origin.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        // Deactivating the object also hides every child made under it later, whatever their own
        // active state.
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A thin wrapper over AddComponent, returning the new component so the caller can set its
    /// fields in the same expression.
    /// </summary>
    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static Text MakeText(string name, GameObject parent, string text = "")
    {
        // The text defaults to empty, and Player.Show skips empty texts.
        Text t = Add<Text>(Make(name, parent));
        t.text = text;
        return t;
    }

    static Image MakeImage(string name, GameObject parent) => Add<Image>(Make(name, parent));

    static Button MakeButton(string name, GameObject parent, UnityAction onClick = null)
    {
        Button b = Add<Button>(Make(name, parent));
        // A null action leaves the button with no listener; callers may add one later, as
        // Forghon's is.
        if (onClick != null)
            b.onClick.AddListener(onClick);
        return b;
    }

    static Toggle MakeToggle(string name, GameObject parent) => Add<Toggle>(Make(name, parent));

    static BoxCollider Box(GameObject go, float x, float y, float z)
    {
        // Box returns the collider so callers can set isTrigger or read it back.
        BoxCollider box = Add<BoxCollider>(go);
        box.size = new Vector3(x, y, z);
        return box;
    }

    /// <summary>A blank clip of the given length.</summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    /// <summary>
    /// Builds a MinMax from the two bounds in the order given, without checking that the minimum is
    /// below the maximum.
    /// </summary>
    static MinMax Range(float minimum, float maximum) => new MinMax { Minimum = minimum, Maximum = maximum };
}
