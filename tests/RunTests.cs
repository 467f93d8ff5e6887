/*
 * Plays whole runs and checks generation, jumps, pickups, crash and revive pricing, video and
 * banner ads, speed bands, the record star and the metre count. Tests step the engine frame by
 * frame with Until, which polls a condition and fails the test if it is still false after its
 * frame limit. Quiet starts a run with obstacle spawning off. Crash then drops a single obstacle
 * just ahead and waits for the pause it causes, and Revive ends the revive countdown. Stored coins
 * and gems are hundredths of what the texts show: a stored 0.99 coins is shown as 99.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    static EnvironmentGenerator Env => EnvironmentGenerator.Instance;
    static MovementControl MC => MovementControl.Instance;
    /// <summary>
    /// Re-read on each use, so it always gives the player's current position.
    /// </summary>
    static Vector3 At => MC.Player.transform.position;

    static string T(string name) => Game.Find<Text>(name).text;

    static int Count(string printed)
    {
        // Counts the captured print lines that contain the text, reading Printed under its lock.
        lock (Game.Printed) return Game.Printed.Count(p => p.Contains(printed));
    }

    /// <summary>
    /// The condition is checked before each step, so nothing is stepped when it already holds. With
    /// frames 30, at most 30 steps run before the final assert re-evaluates the condition.
    /// </summary>
    static void Until(Func<bool> condition, int frames = 600)
    {
        for (int i = 0; i < frames && !condition(); i++)
            EngineHost.Step();
        Assert.True(condition());
    }

    static GameObject Drop(GameObject prefab, float dx)
    {
        // UnityEngine.Object is spelled out because using System makes a bare Object ambiguous.
        // The prefab lands dx ahead of the player at height 0.5.
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(At.x + dx, 0.5f, 0), new Quaternion());
    }

    static GameObject Child(GameObject parent, string name)
    {
        // GetComponentsInChildren includes the parent itself. Matching by prefix also finds
        // "(Clone)" names, and the result is null when no name matches, which Until reads as
        // false.
        return parent.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name.StartsWith(name));
    }

    // A run after the help panel was once closed: the start button and the intro's events.
    static void Go()
    {
        // Clicks start and then sends the intro's events in their running order.
        foreach (string c in new[] { "click btnStart", "send PrideStart Execute startMove", "send PrideStart Execute StartAction", "send Player Execute endMove", "send PrideStart Execute start" })
            Game.Run(c);
    }

    static void Quiet()
    {
        Game.StartRun();
        Env.GenerateObs = false;
    }

    static void Crash()
    {
        // An obstacle 2.2 ahead is reached within 30 frames, and the crash sets Env.Pause.
        Drop(Env.Worlds[0].Obstacles[0], 2.2f);
        Until(() => Env.Pause, 30);
    }

    static void Revive()
    {
        // Revive is only valid while the countdown window is open; endRevive must clear the pause.
        Assert.True(Game.Find("ReviveCounter").activeSelf);
        Game.Run("send ReviveCounter Execute endRevive");
        Assert.False(Env.Pause);
    }

    [Fact]
    public void StartRun()
    {
        Game.Menu();
        // Buys and uses the first ride in the shop before the run, so the run later mounts ride 0.
        foreach (string c in new[] { "click btnShowRides", "send MainCamera Execute showRides", "click btnBuy", "toggle tglUse", "click btnHideRides", "send MainCamera Execute showMenu" })
            Game.Run(c);
        AudioSource music = mainEvents.Instance.GetComponent<AudioSource>();
        Game.StartRun();
        // The transition clip plays at the start and is replaced by the looping play music within
        // two seconds.
        Assert.Equal(mainEvents.Instance.Transitoion, music.clip);
        Assert.False(Game.Find("UIMenu").activeSelf);
        Assert.True(Game.Find("UIPlay").activeSelf);
        Assert.False(Env.Pause);
        // 500 coins minus the 200 ride price shows 300.
        Assert.Equal("300", T("txtCoinPlay"));
        Assert.Equal("40", T("txtGemPlay"));
        Assert.Equal(-1, MC.rideIndex);
        Until(() => MC.rideIndex == 0);
        // The bought ride is mounted once the run reaches DistanceToUseRide, within one metre past
        // it.
        Assert.InRange(Env.Meters, Env.DistanceToUseRide, Env.DistanceToUseRide + 1);
        // The player's grandparent is the mounted Ride0 object.
        Assert.StartsWith("Ride0", MC.Player.transform.parent.parent.name);
        Game.Run("seconds 2");
        Assert.Equal(mainEvents.Instance.PlayMusic, music.clip);
        Assert.True(music.isPlaying && music.loop);
        Game.NoErrors();
    }

    [Fact]
    public void World()
    {
        Game.Boot();
        // A best of 150 metres is saved before the restart so the run shows that record and places
        // the star 30 metres before it.
        var h = new History();
        h.Reload();
        h.BestMeter = 150;
        h.Save();
        Game.Restart();
        // All chances are set to 100, so every kind of generated object shows up quickly.
        foreach (WorldType w in Env.Worlds)
            w.ChanceAtmosphericObstacle = 100;
        Env.FactorChanceToCoinCreate = Env.ChanceToBonus = Env.ChanceToGem = 100;
        GameObject parents = Env.ParentsObject;
        Game.StartRun();
        // Starting a run stores showHelp as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("showHelp", 1));
        Assert.Equal("150", Env.txtRecord.text);
        Until(() => Child(parents, "Bird"));
        Assert.True(Game.Find("AtomAlarm(Clone)"));
        Until(() => Env.ObstaclesLocation.transform.childCount > 0);
        Assert.True(Env.ObstaclesLocation.transform.GetChild(0).CompareTag("Obstacle"));
        Assert.True(Child(parents, "Coin"));
        Env.GenerateObs = false;
        // With spawning now off, an obstacle already generated still ends the run.
        Until(() => Game.IsOpen("GameOver"));
        Game.Run("click btnResume");
        Revive();
        Until(() => Child(parents, "Star"));
        // The star appears at 150 - 30 = 120 metres, and 30 metres to the record are shown.
        Assert.Equal(120, Math.Round(Env.Meters));
        Assert.Equal("30", T("ShowRecordMeter"));
        Until(() => T("LeftShowMeter") == "100");
        Assert.Equal("100", T("RightShowMeter"));
        Assert.InRange(int.Parse(T("ShowMeter")), Env.Meters - 1, Env.Meters + 1);
        // The speed display reaches 30.2 between 124.5 and 126 metres.
        Until(() => T("txtSpeed") == "30.2");
        Assert.InRange(Env.Meters, 124.5, 126);
        Assert.True(Env.FirstObject == null);
        Until(() => Env.DustStrom.activeSelf, 1200);
        Assert.Contains(Env.GetComponentsInChildren<EndPoint>(), e => e.name.StartsWith("Desert"));
        Until(() => !Env.DustStrom.activeSelf, 1200);
        Until(() => Child(parents, "BonusRide") || MC.rideIndex >= 0, 1200);
        Until(() => Child(parents, "BonusGem"), 1200);
        // A long wait reaches night, when the fog end distance lies between 80 and 120.
        Until(() => Env.DayNight.Status == DayNightStatus.Night, 3000);
        Assert.InRange(RenderSettings.fogEndDistance, 80, 120);
        Game.NoErrors();
        // After a restart, the help panel has been seen, so Go's events run straight into a
        // moving, unpaused run.
        Game.Restart();
        Go();
        Until(() => Env.Meters > 6);
        Assert.False(Env.HelpPanel.activeSelf || Env.Pause);
    }

    [Fact]
    public void Jump()
    {
        Game.Menu();
        Quiet();
        Animator anim = MC.Player.GetComponent<Animator>();
        Rigidbody body = MC.Player.GetComponent<Rigidbody>();
        Game.Run("tap");
        // The first tap sets only firstJmp and gives an upward speed between 10.5 and 11. The
        // second gives 6.5 to 7. A third tap adds nothing, so gravity alone has slowed the speed
        // slightly.
        Assert.True(MC.firstJmp && !MC.secJump);
        Assert.InRange(anim.GetInteger("Action"), 2, 5);
        Assert.InRange(body.velocity.y, 10.5f, 11);
        Game.Run("tap");
        Assert.True(MC.secJump);
        Assert.InRange(body.velocity.y, 6.5f, 7);
        Game.Run("tap");
        Assert.InRange(body.velocity.y, 6.4f, 6.6f);
        Until(() => !MC.firstJmp);
        Assert.False(MC.secJump);
        Assert.Equal(0, anim.GetInteger("Action"));
        Assert.InRange(At.y, 0.49f, 0.51f);
        Game.NoErrors();
        // Expected first-tap speeds indexed by ride. Rides 1 and 2 use press and release instead,
        // so their 0 entries are never read.
        float[] first = { 11, 0, 0, 12 };
        for (int ride = 0; ride < 4; ride++)
        {
            Game.Menu();
            Quiet();
            Drop(Env.BonusRide, 0).GetComponent<setRide>().IndexOfRide = ride;
            Until(() => MC.rideIndex == ride, 5);
            Game.Run("frames 10");
            float v = MC.rg.velocity.y;
            if (ride == 1 || ride == 2)
            {
                // up is the sign of the press effect: on ride 1 holding raises the vertical speed
                // from 0, and on ride 2, which starts rising above 2, holding lowers it. Releasing
                // reverses the change.
                int up = ride == 1 ? 1 : -1;
                Assert.True(ride == 1 ? v == 0 : v > 2);
                Game.Run("press");
                Game.Run("frames 10");
                Assert.True((MC.rg.velocity.y - v) * up > 0.5f);
                v = MC.rg.velocity.y;
                Game.Run("release");
                Game.Run("frames 10");
                Assert.True((MC.rg.velocity.y - v) * up < -0.5f);
                continue;
            }
            Game.Run("tap");
            // The first tap gives at most the ride's entry, e.g. 11 on ride 0 and 12 on ride 3.
            Assert.InRange(MC.rg.velocity.y, first[ride] - 0.5f, first[ride]);
            Game.Run("tap");
            Assert.InRange(MC.rg.velocity.y, 8.5f, 9);
            Game.Run("tap");
            Assert.True(MC.secJump);
            Assert.InRange(MC.rg.velocity.y, 8.4f, 8.6f);
            Until(() => !MC.firstJmp);
            Assert.Equal(0, MC.anim.GetInteger("Jump"));
        }
    }

    [Fact]
    public void PickUps()
    {
        Game.Menu();
        // 0.99 stored coins show as 99, one short of the 100 Forghon needs, so its button starts
        // off.
        PublicDataControl.PDC.Coin = 0.99;
        Quiet();
        Assert.Equal("99", T("txtCoinPlay"));
        Assert.False(MC.Forghon.btn.interactable);
        Drop(Env.Coins[0], 1);
        // A coin adds 0.01 stored, showing 100 and turning the button on.
        Until(() => MC.LevelCoin == 1, 10);
        Assert.Equal("100", T("txtCoinPlay"));
        Assert.True(MC.Forghon.btn.interactable);
        Assert.True(Game.Find("CoinParticle(Clone)"));
        Assert.Contains(EngineHost.Roots(), r => r.GetComponent<AudioSource>()?.clip == MC.CoinSound);
        Drop(Env.BonusGem, 1);
        Until(() => MC.LevelGem == 1, 10);
        Assert.Equal("41", T("txtGemPlay"));
        Assert.True(Game.Find("GemParticle(Clone)"));
        Assert.Contains(EngineHost.Roots(), r => r.GetComponent<AudioSource>()?.clip == MC.GemSound);
        // The record star changes neither coins nor gems.
        GameObject star = Drop(Env.StarForRecord, 1);
        Until(() => star == null, 10);
        Assert.Equal("100", T("txtCoinPlay"));
        Assert.Equal("41", T("txtGemPlay"));
        // 1.00 - 0.44 leaves 0.56 stored, and one more coin shows 57.
        MC.AddCoin(-0.44);
        Drop(Env.Coins[0], 1);
        Until(() => MC.LevelCoin == 2, 10);
        Assert.Equal("57", T("txtCoinPlay"));
        Game.NoErrors();
    }

    [Fact]
    public void CrashAndRevive()
    {
        Game.Menu();
        Quiet();
        // Banner requests already printed are counted first, so exactly one more can be checked
        // when the run finishes.
        int banners = Count("createAdView");
        Crash();
        Assert.True(Game.IsOpen("GameOver"));
        // The first revive costs 2 gems, taking 40 to 38; the second crash costs 5.
        Assert.Equal("2", T("txtPriceGameOver"));
        Game.Run("click btnResume");
        Assert.False(Game.IsOpen("GameOver"));
        Assert.Equal("38", T("txtGemPlay"));
        Assert.Equal(38, PublicDataControl.PDC.GetGemReal());
        Revive();
        Game.Run("seconds 1");
        Crash();
        Assert.Equal("5", T("txtPriceGameOver"));
        // With no choice made, GameOver gives way to GameFinish after about five seconds: not at
        // 4.9 s, but by 5.1 s.
        Game.Run("seconds 4.9");
        Assert.False(Game.IsOpen("GameFinish"));
        Game.Run("seconds 0.2");
        Assert.True(Game.IsOpen("GameFinish"));
        Assert.False(Game.IsOpen("GameOver"));
        int meters = (int)Math.Round(Env.Meters);
        var h = new History();
        h.Reload();
        // The saved history holds the rounded metres as best and total, not yet sent to the
        // server.
        Assert.Equal(meters, h.BestMeter);
        Assert.Equal(meters, h.TotalMeter);
        Assert.False(h.SaveInServer);
        Assert.Equal(meters.ToString(), T("txtMeter"));
        // The score is metres times 10, rounded and shown with thousands grouping.
        Assert.Equal(Math.Round(Env.Meters * 10).ToString("###,##0"), T("txtScore"));
        Assert.Equal(meters.ToString(), T("txtMeterBest"));
        Assert.Equal("0", T("txtCoinLevel"));
        Assert.Equal(banners + 1, Count("createAdView"));
        Game.NoErrors();
    }

    [Fact]
    public void RewardedVideo()
    {
        Game.Menu();
        Assert.True(Game.Find<Button>("btnPlayFreeCoin").interactable);
        Game.Run("click btnCoinShop");
        // A free video adds 50 displayed coins, 500 to 550, and announces it in a message box.
        Game.Run("click btnPlayFreeCoin");
        Assert.True(Game.IsOpen("MSGBox"));
        Assert.Contains("50", T("txtShow"));
        Assert.Equal(550, PublicDataControl.PDC.GetCoinReal());
        Assert.Equal("550", T("txtCoin"));
        Game.Run("click btnAction");
        Game.Run("click btnBack");
        Assert.False(Game.IsOpen("Coin") || Game.IsOpen("MSGBox"));
        Quiet();
        Assert.Equal("550", T("txtCoinPlay"));
        Crash();
        // The video revive costs no gems, so the display stays at 40.
        Game.Run("click btnVideo");
        Assert.False(Game.IsOpen("GameOver"));
        Revive();
        Assert.Equal("40", T("txtGemPlay"));
        Game.NoErrors();
    }

    [Fact]
    public void BannerAd()
    {
        const string call = "AndroidJavaClass ir.adad.AdadUnityPlugin.createAdView(currentActivity, ";
        Game.Menu();
        // The menu prints one banner request at the bottom centre.
        Assert.Contains(call + "bottom, center)", Game.Printed);
        AdadShow.Instance.VerticalPosition = VPosition.top;
        AdadShow.Instance.HorizontalPosition = HPosition.left;
        // ShowAgain prints a new request using the changed positions.
        OurAdvertisingControl.ShowAgain();
        Assert.Equal(call + "top, left)", Game.Printed.Last());
        EngineHost.Reset();
        int printed = Game.Printed.Count;
        // After EngineHost.Reset, ShowAgain prints nothing.
        OurAdvertisingControl.ShowAgain();
        Assert.Equal(printed, Game.Printed.Count);
    }

    // The price is GemForDie[crashes - 1], from the first entry; the video is hidden from the 3rd crash; the one after the last entry ends the run.
    [Fact]
    public void Revive_PriceRisesThenRunsOut()
    {
        Game.Menu();
        Quiet();
        string[] prices = { "2", "5", "10", "20" };
        for (int die = 0; die < 4; die++)
        {
            Crash();
            Assert.Equal(prices[die], T("txtPriceGameOver"));
            Assert.Equal(die < 2, Game.Find("btnVideo").activeSelf);
            Game.Run("click btnResume");
            Revive();
        }
        // Four revives cost 2 + 5 + 10 + 20 = 37 gems, leaving 3 of 40, and the fifth crash, with
        // no price left, ends the run.
        Assert.Equal("3", T("txtGemPlay"));
        Crash();
        Assert.True(Game.IsOpen("GameFinish"));
        Assert.False(Game.IsOpen("GameOver"));
        Assert.Equal(3, PublicDataControl.PDC.GetGemReal());
        Game.NoErrors();
    }

    // Too few gems or the close button finish the run; Replay starts pricing again.
    [Fact]
    public void Revive_TooFewGemsOrClose_EndsRun()
    {
        Game.Menu();
        // 0.01 stored gems show as 1, under the 2 that the first revive costs.
        PublicDataControl.PDC.Gem = 0.01;
        Quiet();
        Crash();
        Game.Run("click btnResume");
        Assert.True(Game.IsOpen("GameFinish"));
        Assert.False(Game.IsOpen("GameOver") || Game.Find("ReviveCounter").activeSelf);
        Assert.Equal("1", T("txtGemPlay"));
        Game.Run("click btnReplay");
        Env.GenerateObs = false;
        Crash();
        Assert.Equal("2", T("txtPriceGameOver"));
        Game.Run("click btnCloseGameOver");
        Assert.True(Game.IsOpen("GameFinish"));
        Assert.False(Game.IsOpen("GameOver"));
        Game.NoErrors();
    }

    // No video: buttons off; a video not watched to the end revives nothing and the countdown goes on.
    [Fact]
    public void Video_MissingOrNotWatched_NoRevive()
    {
        Game.Boot();
        // VideoAvailable is set before the restart so the rebuilt scene sees no video.
        DeveloperInterface.VideoAvailable = false;
        Game.Restart();
        Assert.False(Game.Find<Button>("btnPlayFreeCoin").interactable);
        Quiet();
        Crash();
        Assert.False(Game.Find("btnVideo").activeSelf);
        Game.Run("click btnResume");
        Revive();
        DeveloperInterface.VideoAvailable = true;
        DeveloperInterface.WatchedToEnd = false;
        Crash();
        Game.Run("click btnVideo");
        Assert.True(Game.IsOpen("GameOver") && Env.Pause);
        // A video not watched to the end leaves the GameOver clock running, and the run finishes
        // about five seconds later.
        Assert.False(MC.ClockGameOver.Pause || Game.Find("ReviveCounter").activeSelf);
        Game.Run("seconds 5.1");
        Assert.True(Game.IsOpen("GameFinish"));
        Game.NoErrors();
    }

    // Each speed-up applies the band Speed <= GameSpeed < next Speed; the last band never applies.
    [Fact]
    public void SpeedUp_ObsPerSpeedBands()
    {
        Game.Menu();
        // Speeding up by 5 every 10 metres moves the speed 30, 35, 40, 45 quickly.
        Env.DistanceToSpeedUp = 10;
        Env.AmountSpeedUp = 5;
        Quiet();
        Assert.Equal(40, Env.BetweenCreateObs);
        Until(() => T("txtSpeed") == "35");
        // At 35 the obstacle gap changes from 40 to 45 and coin distances become 6 to 12; at 45
        // the gap stays 45.
        Assert.Equal(45, Env.BetweenCreateObs);
        Assert.Equal(new[] { 6f, 12f }, new[] { Env.DistanceCoinCreate.Minimum, Env.DistanceCoinCreate.Maximum });
        Until(() => T("txtSpeed") == "45");
        Assert.Equal(45, Env.BetweenCreateObs);
    }

    // The star comes at record - 30, also when a frame covers more than a metre, and the first obstacle is moved 3 m past it.
    [Fact]
    public void RecordStar_KeepsObstaclesOutOfItsWindow()
    {
        Game.Boot();
        var h = new History();
        h.Reload();
        // A best of 80 puts the star at 50 metres.
        h.BestMeter = 80;
        h.Save();
        EngineHost.LoadScene("Main");
        // The fixed obstacle variation is set after the scene loads but before its first step.
        Env.VariationCreateObs = new MinMax { Minimum = 10, Maximum = 10 };
        EngineHost.Step();
        Game.Run("send MainCamera Execute showMenu");
        Game.StartRun();
        Until(() => Child(Env.ParentsObject, "Star"));
        Assert.Equal(50, Math.Round(Env.Meters));
        Assert.Equal(0, Env.ObstaclesLocation.transform.childCount);
        Until(() => Env.ObstaclesLocation.transform.childCount > 0);
        // The first obstacle comes 3 metres after the star, between 53 and 54.
        Assert.InRange(Env.Meters, 53, 54);

        Game.Restart();
        Go();
        // At speed 180 a frame covers about 3 metres, against 0.5 at the start, yet the star still
        // lands between 50 and 53.
        Env.GameSpeed = 180;
        Until(() => Child(Env.ParentsObject, "Star"), 60);
        Assert.InRange(Env.Meters, 50, 53);
    }

    // Meters counts GameSpeed x time whatever its random base, and Replay restarts it and its marks at 0.
    [Fact]
    public void Meters_FromZeroEachRun()
    {
        Game.Menu();
        Quiet();
        float start = Env.Meters;
        Game.Run("frames 60");
        // 60 frames give 30 metres, i.e. 0.5 metres per frame, however far the run started from.
        Assert.InRange(Env.Meters - start, 29.99f, 30.01f);
        Until(() => T("LeftShowMeter") == "200");
        Game.Run("click btnPause");
        Game.Run("click btnReplay");
        Env.GenerateObs = false;
        // Replay resets the metres to 0 and the marks back to 100.
        Assert.Equal(0, Env.Meters);
        Game.Run("frames 60");
        Assert.InRange(Env.Meters, 29.99f, 30.01f);
        Until(() => T("LeftShowMeter") == "100");
    }

    // A bonus ride or a gem comes at the end of its interval with its chance out of 100.
    [Fact]
    public void Bonus_ChanceOutOf100()
    {
        Game.Menu();
        Quiet();
        // With a 1-metre interval and chance 1, the 30 metres of 60 frames give about 60 draws and
        // under one expected bonus, so fewer than ten are asserted.
        Env.VariationBonus = Env.VariationGem = new MinMax { Minimum = 1, Maximum = 1 };
        Env.ChanceToBonus = Env.ChanceToGem = 1;
        Game.Run("click btnPause");
        Game.Run("click btnReplay");
        Env.GenerateObs = false;
        Game.Run("frames 60");
        Assert.InRange(Env.ParentsObject.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Bonus")), 0, 9);
    }
}
