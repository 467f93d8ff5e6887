/*
 * Drives the running game through the Game test host and asserts on the MovementControl and
 * EnvironmentGenerator singletons. It covers rides and their shields, the Forghon clock button,
 * the boss, the pause, replay and home flow, the ride shop, the message box and the window stack.
 * The host is used by issuing command strings through Game.Run, stepping time, and polling with
 * Game.WaitFor. QuietRun starts a run with random spawning switched off, so each test can place
 * its own obstacles or bonus rides 4 units ahead of the player with Ahead. Every test ends with
 * Game.NoErrors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Expression-bodied, so the current singleton is read on every access and the property keeps
    /// pointing at the live instance after Game.Restart or a scene reload.
    /// </summary>
    static MovementControl Mc => MovementControl.Instance;
    static EnvironmentGenerator Env => EnvironmentGenerator.Instance;

    static void QuietRun()
    {
        Game.StartRun();
        // Obstacle and gem spawning is switched off after StartRun, and coin and bonus chances are
        // set to 0, so a test's run holds only the objects the test places itself.
        Env.GenerateObs = Env.GenerateGem = false;
        Env.FactorChanceToCoinCreate = Env.ChanceToBonus = 0;
    }

    static GameObject Ahead(GameObject prefab, float y)
    {
        // The prefab is put 4 units ahead of the player's current x, at height y and z 0, so the
        // running player reaches it within a short wait.
        var o = (GameObject)Object.Instantiate(prefab, new Vector3(Mc.Player.transform.position.x + 4, y, 0), new Quaternion());
        // It is parented under ParentsObject, the same parent whose children RunTests searches for
        // generated coins, stars and bonuses.
        o.transform.parent = Env.ParentsObject.transform;
        return o;
    }

    static void Hit()
    {
        // The first obstacle of the first world is placed at player height, and the method waits
        // up to 30 steps for the collision to remove it. Callers then check what that one hit did
        // to the ride and the shield.
        GameObject o = Ahead(Env.Worlds[0].Obstacles[0], 0.5f);
        Assert.True(Game.WaitFor(() => o == null, 30));
    }

    static void Key()
    {
        // A frame follows the escape key so the game's key handling has run before the caller
        // asserts.
        Game.Run("key escape");
        Game.Run("frames 1");
    }

    static string Text(string name) => Game.Find<Text>(name).text;

    [Fact]
    public void Rides()
    {
        Game.Boot();
        // Ride0 is stored as bought and in use before the restart, so the rebuilt menu loads it as
        // the player's ride.
        var inUse = new RideInformation { Name = "Ride0" };
        inUse.Reload();
        inUse.Buy = inUse.Use = true;
        inUse.Save();
        Game.Restart();
        // Reuse and in-use times of 1 keep the ride timers inside the waits of 120 below.
        mainEvents.Instance.RidesShow[0].reuseTime = 1;
        Mc.Forghon.InUseTime = 1;
        QuietRun();
        Game.Run("click Forghon");
        Assert.Equal(4, Mc.rideIndex);
        // The Forghon click costs 100 displayed coins here (500 to 400) and mounts ride 4.
        Assert.Equal(400, Mc.Coin);
        Assert.True(Game.WaitFor(() => Mc.rideIndex == -1, 120));
        Assert.True(Game.WaitFor(() => Mc.RideReuse.ButtonInteractable, 120));
        Game.Run("click RideReuse");
        // The reuse button remounts the stored ride 0 for another 100 coins, and that ride brings
        // up a shield at 100.
        Assert.Equal(0, Mc.rideIndex);
        Assert.Equal(300, Mc.Coin);
        Assert.True(Game.IsOpen("Shield"));
        Assert.Equal(100, Mc.Shield.Value);
        Hit();
        Assert.Equal(0, Mc.rideIndex);
        // Each hit takes 50 off the shield, so the first hit keeps the ride and the second
        // dismounts it and hides the shield.
        Assert.Equal(50, Mc.Shield.Value);
        Hit();
        Assert.Equal(-1, Mc.rideIndex);
        Assert.False(Game.IsOpen("Shield"));
        Mc.AddCoin();
        // Once the ride has ended through hits, the reuse button stays off even after a coin is
        // added.
        Assert.False(Mc.RideReuse.ButtonInteractable);
        // A bonus-ride pickup carrying IndexOfRide 3 mounts ride 3, and that ride also shows the
        // shield.
        Ahead(Env.BonusRide, 1).GetComponent<setRide>().IndexOfRide = 3;
        Assert.True(Game.WaitFor(() => Mc.rideIndex == 3, 30));
        Assert.True(Game.IsOpen("Shield"));
        Game.NoErrors();
    }

    /// <summary>Forghon's clock drains (not while paused) and ends ride 4, which takes no hits; the button is off until the refill; unaffordable mounts nothing.</summary>
    [Fact]
    public void Rides_ForghonClockCycle()
    {
        Game.Menu();
        clockButton forghon = Mc.Forghon;
        // Both clock times are 1, so the in-use drain and the refill each finish inside the waits
        // of 90.
        forghon.InUseTime = forghon.DisableTime = 1;
        QuietRun();
        Assert.True(forghon.ButtonInteractable);
        Game.Run("click Forghon");
        Assert.Equal(4, Mc.rideIndex);
        Assert.False(forghon.ButtonInteractable);
        Hit();
        // The obstacle particle proves the hit happened, yet ride 4 stays mounted.
        Assert.NotNull(GameObject.Find("ObsParticle(Clone)"));
        Assert.Equal(4, Mc.rideIndex);
        Game.Run("click btnPause");
        // The fill is captured while paused; two seconds later it must be unchanged.
        float fill = forghon.ImageToClock.fillAmount;
        Game.Run("seconds 2");
        Assert.Equal(fill, forghon.ImageToClock.fillAmount);
        Game.Run("click btnContinue");
        // Continue opens ReviveCounter; sending endRevive finishes that countdown at once so the
        // run resumes.
        Game.Run("send ReviveCounter Execute endRevive");
        Assert.True(Game.WaitFor(() => Mc.rideIndex == -1, 90));
        Assert.Equal(State.Disable, forghon.CurrentState);
        bool onWhileRefilling = false;
        // The wait records, frame by frame, whether the button was ever clickable while still in
        // Disable. That flag is asserted only at the end of the test.
        Assert.True(Game.WaitFor(() =>
        {
            onWhileRefilling |= forghon.ButtonInteractable && forghon.CurrentState == State.Disable;
            return forghon.CurrentState == State.Active;
        }, 90));
        Assert.True(forghon.ButtonInteractable);
        // Taking 3.5 off the stored coins drops the display from 400 to 50, below the 100 that
        // Forghon costs, so the next click mounts nothing and spends nothing.
        Mc.AddCoin(-3.5f);
        Game.Run("click Forghon");
        Assert.Equal(-1, Mc.rideIndex);
        Assert.Equal(50, Mc.Coin);
        Assert.False(onWhileRefilling);
        Game.NoErrors();
    }

    /// <summary>A mounted bonus ride blocks other rides and Forghon; once it is released, Forghon is on again.</summary>
    [Fact]
    public void Rides_BonusRideBlocksOthers()
    {
        Game.Menu();
        QuietRun();
        Assert.True(Mc.Forghon.ButtonInteractable);
        Ahead(Env.BonusRide, 1).GetComponent<setRide>().IndexOfRide = 1;
        Assert.True(Game.WaitFor(() => Mc.rideIndex == 1, 30));
        Assert.False(Mc.Forghon.ButtonInteractable);
        Assert.False(Env.GenerateBonusRide);
        // SetRide(0) is ignored while bonus ride 1 is mounted.
        Mc.SetRide(0);
        Assert.Equal(1, Mc.rideIndex);
        Hit();
        Assert.Equal(-1, Mc.rideIndex);
        // The dismount by one hit turns bonus-ride generation back on.
        Assert.True(Env.GenerateBonusRide);
        Assert.True(Mc.Forghon.ButtonInteractable);
        Game.NoErrors();
    }

    [Fact]
    public void Boss()
    {
        Game.Menu();
        Game.StartRun();
        // Jumping the distance to 300 makes the boss appear within 30 steps, and obstacle
        // generation stops while it is there.
        Env.Meters = 300;
        Assert.True(Game.WaitFor(() => GameObject.Find("Boss(Clone)") != null, 30));
        Assert.False(Env.GenerateObs);
        Game.Run("send Boss(Clone) SetActiveTrue");
        BossShooter boss = BossShooter.Instance;
        // A short period makes the boss fire often enough to see both kinds of shot inside the
        // wait.
        boss.Preiod = 0.5f;
        bool ground = false, sky = false;
        Game.WaitFor(() =>
        {
            // For each unprocessed rock or bomb, the wait notes whether it spawned exactly at
            // Location1 (rocks) or Location2 (bombs). It then pushes the shot 50 along z, so the z
            // > 10 check skips it on the next pass. The wait's own result is ignored and checked
            // again below.
            foreach (GameObject o in EngineHost.Roots())
            {
                bool rock = o.name == "BossRock(Clone)", bomb = o.name == "BossBomb(Clone)";
                if ((!rock && !bomb) || o.transform.position.z > 10)
                    continue;
                ground |= rock && o.transform.position == boss.Location1.transform.position;
                sky |= bomb && o.transform.position == boss.Location2.transform.position;
                o.transform.position += new Vector3(0, 0, 50);
            }
            return ground && sky;
        }, 900);
        Assert.True(ground && sky);
        Game.Run("click btnPause");
        Game.Run("frames 1");
        // Pausing deactivates the boss; ending the revive countdown after Continue reactivates it.
        Assert.False(boss.Active);
        Game.Run("click btnContinue");
        Game.Run("send ReviveCounter Execute endRevive");
        Assert.True(boss.Active);
        // FinishBoss removes the boss and turns obstacle generation back on.
        Game.Run("send Boss(Clone) FinishBoss");
        Game.Run("frames 1");
        Assert.True(Env.GenerateObs);
        Assert.True(GameObject.Find("Boss(Clone)") == null);
        Game.NoErrors();
    }

    [Fact]
    public void PauseContinueReplayHomeBackKey()
    {
        Game.Menu();
        QuietRun();
        Game.Run("click btnPause");
        Assert.True(Game.IsOpen("Pause"));
        Assert.Equal(0, Time.timeScale);
        Game.Run("click btnContinue");
        Assert.False(Game.IsOpen("Pause"));
        Assert.True(Game.IsOpen("ReviveCounter"));
        Assert.Equal(1, Time.timeScale);
        Game.Run("send ReviveCounter Execute endRevive");
        Assert.False(Env.Pause);
        Game.Run("seconds 1");
        // One second of running moves the run past 20 metres.
        Assert.True(Env.Meters > 20);
        Key();
        Assert.True(Game.IsOpen("Pause"));
        Assert.True(Env.Pause);
        Key();
        Assert.False(Game.IsOpen("Pause"));
        Assert.True(Game.IsOpen("ReviveCounter"));
        Game.Run("send ReviveCounter Execute endRevive");
        Game.Run("click btnPause");
        Game.Run("click btnReplay");
        Game.Run("frames 1");
        Assert.False(Game.IsOpen("Pause"));
        Assert.False(Env.Pause);
        // Replay restarts the run at under 2 metres and clears the pause.
        Assert.True(Env.Meters < 2);
        // The audio mixer's SoundVolume parameter reads 0 after the replay.
        mainEvents.Instance.MasterGroup.GetFloat("SoundVolume", out float volume);
        Assert.Equal(0, volume);
        mainEvents old = mainEvents.Instance;
        Game.Run("click btnPause");
        Game.Run("click btnHome");
        Game.Run("frames 1");
        // Home reloads the scene, so the old mainEvents reference compares equal to null as a
        // destroyed Unity object.
        Assert.True(old == null);
        Assert.Equal(1, Time.timeScale);
        Game.Run("send MainCamera Execute showMenu");
        Game.Run("click btnScore");
        Key();
        Assert.False(Game.IsOpen("Score"));
        QuietRun();
        // This obstacle is not waited on; the player hits it and the GameOver window opens.
        Ahead(Env.Worlds[0].Obstacles[0], 0.5f);
        Assert.True(Game.WaitFor(() => Game.IsOpen("GameOver"), 30));
        Game.Run("click btnCloseGameOver");
        Assert.True(Game.IsOpen("GameFinish"));
        old = mainEvents.Instance;
        // The back key on the GameFinish window also reloads the scene, destroying the old
        // mainEvents.
        Key();
        Assert.True(old == null);
        Game.NoErrors();
    }

    [Fact]
    public void RideShop()
    {
        Game.Menu();
        Game.Run("click btnShowRides");
        Game.Run("send MainCamera Execute showRides");
        Assert.True(Game.IsOpen("UIRides"));
        GameObject preview = GameObject.Find("RideShow0(Clone)");
        Assert.Equal("ShowRidesLocation", preview.transform.parent.name);
        Assert.False(Game.IsOpen("btnPrevRide"));
        // The first ride costs 200 displayed coins, and the previous button is hidden on the first
        // ride.
        Assert.Equal("200", Text("txtPrice"));
        // The description is typed out over time: after 10 frames at least 10 characters are still
        // missing, and after two more seconds the whole converted text is shown.
        string typed = Fa.faConvert(mainEvents.Instance.RidesShow[0].Description);
        Game.Run("frames 10");
        Assert.InRange(Text("txtDescription").Length, 1, typed.Length - 10);
        Game.Run("seconds 2");
        Assert.Equal(typed, Text("txtDescription"));
        Game.Run("drag 100");
        // A drag of 100 turns the preview to about 85 degrees around y.
        Assert.InRange(preview.transform.eulerAngles.y, 84, 86);
        Game.Run("click btnBuy");
        // Stored coins are hundredths of the display: 5 (shown 500) minus the 200 price leaves 3.
        Assert.Equal(3, PublicDataControl.PDC.Coin, 3);
        Assert.False(Game.IsOpen("btnBuy"));
        Game.Run("toggle tglUse");
        Game.Run("click btnNextRide");
        Game.Run("click btnNextRide");
        // The third ride costs 1000, more than the 300 left, so buying opens LowCoin and keeps the
        // buy button.
        Assert.Equal("1000", Text("txtPrice"));
        Game.Run("click btnBuy");
        Assert.True(Game.IsOpen("LowCoin"));
        Assert.True(Game.IsOpen("btnBuy"));
        Game.Run("click btnNextRide");
        Assert.False(Game.IsOpen("btnNextRide"));
        Assert.True(Game.IsOpen("btnPrevRide"));
        // The last ride is bought with the remaining 3 stored coins, leaving 0.
        Game.Run("click btnBuy");
        Game.Run("toggle tglUse");
        // Reloading each ride from saved prefs shows Ride0 bought but not in use, Ride2 unbought,
        // and Ride3 bought and in use.
        var saved = new RideInformation[4];
        for (int i = 0; i < 4; i++)
        {
            saved[i] = new RideInformation { Name = "Ride" + i };
            saved[i].Reload();
        }
        Assert.True(saved[0].Buy && !saved[0].Use);
        Assert.True(!saved[2].Buy && saved[3].Buy && saved[3].Use);
        Assert.Equal(0, PublicDataControl.PDC.Coin, 3);
        Game.NoErrors();
    }

    [Fact]
    public void MessageBox()
    {
        Game.Menu();
        MSGBox box = MSGBox.Instance;
        box.Show("سلام دنیا");
        Assert.True(Game.IsOpen("MSGBox"));
        // Shown text passes through Fa.faConvert before it reaches the text field.
        Assert.Equal(Fa.faConvert("سلام دنیا"), box.txtShow.text);
        // The action button stays hidden until ShowButton is called.
        Assert.False(Game.IsOpen("btnAction"));
        int runs = 0;
        box.ShowButton("تایید");
        box.SetAction(() => runs++);
        Assert.Equal(Fa.faConvert("تایید"), Text("txtAction"));
        Game.Run("click btnAction");
        // One click runs the action set by SetAction exactly once.
        Assert.Equal(1, runs);
        box.Hide();
        Assert.False(Game.IsOpen("MSGBox"));
        // A box shown with true is not closed by the back key.
        box.Show("صبر کنید", true);
        Key();
        Assert.True(Game.IsOpen("MSGBox"));
        // Hide(1) closes the box after a delay: it is still open at 0.5 s and closed at 1.1 s.
        box.Hide(1);
        Game.Run("seconds 0.5");
        Assert.True(Game.IsOpen("MSGBox"));
        Game.Run("seconds 0.6");
        Assert.False(Game.IsOpen("MSGBox"));
        Game.NoErrors();
    }

    /// <summary>Windows stack: Back and the key close only the top one; Show of an open window lifts it; no window in the menu: no pause.</summary>
    [Fact]
    public void Windows_StackAndBackKey()
    {
        Game.Menu();
        SceneAndWindowController windows = SceneAndWindowController.Instance;
        Game.Run("click btnScore");
        // Back closes only LowCoin, the window on top, leaving Score open beneath it.
        windows.Show("LowCoin");
        windows.Back();
        Assert.False(Game.IsOpen("LowCoin"));
        Assert.True(Game.IsOpen("Score"));
        windows.Show("LowGem");
        windows.Show("LowCoin");
        windows.Show("LowGem");
        Key();
        Assert.False(Game.IsOpen("LowGem"));
        Assert.True(Game.IsOpen("LowCoin"));
        Key();
        Assert.False(Game.IsOpen("LowCoin"));
        Assert.True(Game.IsOpen("Score"));
        Key();
        Assert.False(Game.IsOpen("Score"));
        Key();
        Assert.False(Game.IsOpen("Pause"));
        Game.NoErrors();
    }
}
