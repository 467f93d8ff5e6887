/*
 * Checks single components on hand-built objects: movers, destroy helpers, bullets against
 * obstacle health, the track builder, an animator exit behaviour, saved records and Library
 * helpers. A few tests use a full run instead. Objects are made inactive with Off, given their
 * components and fields, and only then activated, so the components start with the values the test
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public partial class WidgetTests
{
    [Fact]
    public void MoversAndCleaners()
    {
        Game.Menu();
        Game.StartRun();
        EnvironmentGenerator env = EnvironmentGenerator.Instance;
        env.GenerateObs = false;
        Transform shadow = Game.Find("Shadow").transform;
        float z = shadow.position.z;
        Game.Run("tap");
        Game.Run("frames 10");
        // A tap lifts the player, which moves the shadow more than 0.5 back along z; after landing
        // it returns to its starting z.
        Assert.True(shadow.position.z < z - 0.5f);
        var coin = (GameObject)Object.Instantiate(env.Coins[0], new Vector3(6, 8, 5), new Quaternion());
        Game.Run("frames 6");
        // The coin moves about 3 units toward the player in 6 frames, and it has been removed
        // within two seconds.
        Assert.InRange(coin.transform.position.x, 2.5f, 3.5f);
        Game.Run("seconds 2");
        Assert.True(coin == null);
        Assert.Equal(z, shadow.position.z, 1);
        Assert.Null(Game.Find("FirstSegment(Clone)"));
        Game.NoErrors();
    }

    /// <summary>Move, MoveObjectForward (with and without BypassPause), CameraMove, Destroy, DestroyParentOnDestroy and DemoReactivator.</summary>
    [Fact]
    public void Movers_MoveDestroyAndReactivate()
    {
        Rig();
        // While paused, Move still runs: 2 units per second gives 2.2 in 1.1 s. The held
        // MoveObjectForward stays at z 1, while the bypassing one keeps moving and is removed.
        EnvironmentGenerator.Instance.Pause = true;
        Move ahead = Add<Move>(Make("Ahead"));
        Move back = Add<Move>(Make("Back"));
        ahead.Speed = back.Speed = 2;
        back.MirrorMove = true;
        MoveObjectForward bypass = Add<MoveObjectForward>(Make("Bypass", null, 0, 0, 1));
        MoveObjectForward held = Add<MoveObjectForward>(Make("Held", null, 0, 0, 1));
        bypass.BypassPause = true;
        bypass.SpeedFactor = held.SpeedFactor = -1;
        GameObject cam = Off("Camera");
        CameraMove cm = Add<CameraMove>(cam);
        cm.txtSpeed = Add<Text>(Make("Speed", cam));
        cm.txtMeter = Add<Text>(Make("Meter", cam));
        GameObject timed = Make("Timed");
        Add<Destroy>(timed).LongTime = 0.5f;
        GameObject parent = Make("Parent");
        GameObject child = Make("Child", parent);
        Add<DestroyParentOnDestroy>(child);
        GameObject again = Off("Again");
        Add<DemoReactivator>(again).TimeDelayToReactivate = 1;
        ClockControl clock = Add<ClockControl>(again);
        clock.FillSecond = 1000;
        clock.Clock = Add<Image>(Make("Clock", again));
        // The camera and the reactivated object are activated only after their fields are set.
        cam.SetActive(true);
        again.SetActive(true);
        clock.Clock.fillAmount = 1;
        Object.Destroy(child);
        EngineHost.RunSeconds(0.4f);
        Assert.True(parent == null);
        Assert.True(timed != null);
        // Nothing drains the clock during the 1-second reactivation delay; by 1.1 s it has fallen
        // below 0.01.
        Assert.Equal(1, clock.Clock.fillAmount);
        EngineHost.RunSeconds(0.7f);
        Assert.True(timed == null);
        Assert.True(clock.Clock.fillAmount < 0.01f);
        Assert.Equal(2.2f, ahead.transform.position.z, 2);
        Assert.Equal(-2.2f, back.transform.position.z, 2);
        Assert.True(bypass == null);
        Assert.Equal(1, held.transform.position.z);
        Assert.Equal("5", cm.txtSpeed.text);
        // The camera counts 5 metres per second: 5.5 after 1.1 s. SpeedUp raises the display to 6.
        Assert.Equal(5.5f, float.Parse(cm.txtMeter.text), 2);
        cm.SpeedUp();
        Assert.Equal("6", cm.txtSpeed.text);
        Game.NoErrors();
    }

    [Fact]
    public void BulletsAndObstacleHealth()
    {
        Rig();
        GameObject rock = Obstacle(2);
        Assert.Equal(2, rock.GetComponent<ObstaclesControl>().Health);
        GameObject first = Bullet();
        EngineHost.RunSeconds(0.5f);
        Assert.True(first == null);
        // A bullet at 20 reaches the rock at z 3 in 0.15 s, is removed, and takes one health
        // point; the second bullet destroys the rock.
        Assert.Equal(1, rock.GetComponent<ObstaclesControl>().Health);
        Bullet();
        EngineHost.RunSeconds(0.5f);
        Assert.True(rock == null);

        GameObject wreck = Obstacle(1);
        wreck.GetComponent<ObstaclesControl>().Destroy();
        GameObject passing = Bullet();
        EngineHost.RunSeconds(0.5f);
        // After ObstaclesControl.Destroy the collider is off, so a bullet passes through past z 6
        // and both objects remain.
        Assert.True(passing != null && wreck != null);
        Assert.False(wreck.GetComponent<BoxCollider>().enabled);
        Assert.True(passing.transform.position.z > 6);

        Assert.Equal(29, Obstacle(29).GetComponent<ObstaclesControl>().Health);
        GameObject side = Bullet();
        // Turned 90 degrees about y, this bullet crosses from x -3 into the rock at z 3 and is
        // removed.
        side.transform.position = new Vector3(-3, 0, 3);
        side.transform.rotation = Quaternion.Euler(0, 90, 0);
        EngineHost.RunSeconds(0.5f);
        Assert.True(side == null);
        Game.NoErrors();
    }

    static GameObject Obstacle(int health)
    {
        // Built inactive so InitializeHealth is set before ObstaclesControl starts and reports it
        // as Health.
        GameObject go = Off("Rock");
        go.tag = "Obstacle";
        go.transform.position = new Vector3(0, 0, 3);
        Add<BoxCollider>(go).size = new Vector3(1, 1, 1);
        Add<ObstaclesControl>(go).InitializeHealth = health;
        go.SetActive(true);
        return go;
    }

    static GameObject Bullet()
    {
        GameObject go = Off("Bullet");
        BoxCollider box = Add<BoxCollider>(go);
        box.size = new Vector3(0.2f, 0.2f, 0.2f);
        // A trigger collider on a kinematic rigidbody lets the bullet detect hits while moving
        // only by its own script.
        box.isTrigger = true;
        Add<Rigidbody>(go).isKinematic = true;
        Add<BulletControl>(go).Speed = 20;
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void TrackBuilder()
    {
        Rig();
        GameObject prefabs = Off("Prefabs");
        GameObject road = Make("Road", prefabs, 0, 1, 2);
        GameObject bridge = Make("Bridge", prefabs, 0, 3, 4);
        GameObject go = Off("Track");
        WorldGenerator track = Add<WorldGenerator>(go);
        // Parts start at x 5. Each part keeps its prefab's y and z: road 1 and 2, bridge 3 and 4.
        track.EndPosition = 5;
        track.WorldsDesign = new List<World>
        {
            new World { Direct = Direction.X, Length = 10, Parts = new List<GameObject> { road }, RangeRandom = new Range { From = 2, To = 2 } },
            new World { Direct = Direction.Y, Length = 7, Parts = new List<GameObject> { road }, RangeRandom = new Range { From = 0, To = 0 } },
            new World { Direct = Direction.X, Length = 20, Parts = new List<GameObject> { road, bridge }, RangeRandom = new Range { From = 1, To = 4 } },
        };
        go.SetActive(true);
        int count = go.transform.childCount;
        // The first world adds one road at x 5, and the Y world adds none. The last world starts
        // at 5 + 10 + 7 = 22 and adds parts 20 apart. With 4 children the last sits at 62 and
        // EndPosition becomes 82.
        Assert.InRange(count, 2, 4);
        Assert.Equal(new Vector3(5, 1, 2), go.transform.GetChild(0).position);
        for (int i = 1; i < count; i++)
        {
            Transform part = go.transform.GetChild(i);
            float y = part.name.StartsWith("Road") ? 1 : 3;
            Assert.Equal(new Vector3(22 + 20 * (i - 1), y, y + 1), part.position);
        }
        Assert.Equal(22 + 20 * (count - 1), track.EndPosition);
    }

    [Fact]
    public void AnimatorParameterOnStateExit()
    {
        Rig();
        Animator anim = Add<Animator>(Make("Deer"));
        var s = new SetParameterAfterExitState { TypeParameter = TypeParameters.Int, NameParameter = "Action" };
        // Sets the value to write, fires the state-exit callback, and reads Action back as an int;
        // 2.5 reads back as 2.
        int Exit(float value)
        {
            s.Value = value;
            s.OnStateExit(anim, new AnimatorStateInfo(), 0);
            return anim.GetInteger("Action");
        }
        void When(CheckState check, TypeParameters type, string name)
        {
            s.HasCondition = true;
            s.CheckCondition = check;
            s.TypeParameterCondition = type;
            s.NameParameterCondition = name;
            s.ValueCondition = 1;
        }
        Assert.Equal(2, Exit(2.5f));
        // With a condition, the value is written only when the named parameter compares to 1 as
        // asked. An unset Ground is not equal to 1, a Speed of 1 is not less than 1, and a Lives
        // of 1 is not greater.
        When(CheckState.Equal, TypeParameters.Bool, "Ground");
        Assert.Equal(2, Exit(7));
        anim.SetBool("Ground", true);
        Assert.Equal(7, Exit(7));
        When(CheckState.Less, TypeParameters.Float, "Speed");
        anim.SetFloat("Speed", 1);
        Assert.Equal(7, Exit(3));
        anim.SetFloat("Speed", 0.5f);
        Assert.Equal(3, Exit(3));
        When(CheckState.Greater, TypeParameters.Int, "Lives");
        anim.SetInteger("Lives", 1);
        Assert.Equal(3, Exit(4));
        anim.SetInteger("Lives", 2);
        Assert.Equal(4, Exit(4));
        // A Greater check on a bool parameter does not block the write.
        When(CheckState.Greater, TypeParameters.Bool, "Fly");
        Assert.Equal(5, Exit(5));

        s.HasCondition = false;
        s.TypeParameter = TypeParameters.Bool;
        s.NameParameter = "Run";
        // Without a condition, a bool parameter is set true from 0.1.
        Exit(0.1f);
        Assert.True(anim.GetBool("Run"));
        s.TypeParameter = TypeParameters.Float;
        s.RandomValue = true;
        s.MinValue = 3;
        s.MaxValue = 5;
        var seen = new HashSet<float>();
        for (int i = 0; i < 60; i++)
        {
            Exit(0);
            seen.Add(anim.GetFloat("Run"));
        }
        // With random values from 3 to 5, sixty exits produce only 3 and 4.
        Assert.Equal(new HashSet<float> { 3, 4 }, seen);
    }

    [Fact]
    public void SavedRecords()
    {
        Game.Menu();
        PublicDataControl pdc = PublicDataControl.PDC;
        pdc.Coin = 12.5;
        pdc.Gem = 3.25;
        pdc.GameCount = 7;
        pdc.setComment = true;
        pdc.Save();
        // History, profile, purchase, award, ride and rating records are saved, then the engine
        // and PDC are cleared and the scenes reloaded, so everything asserted below is read back
        // from prefs.
        new History { BestScore = 900, TotalMeter = 5000, TotalCoin = 40, TotalGem = 2, BestMeter = 1200, SaveInServer = true }.Save();
        new Profile { UserName = "رضا", Email = "a@b.c", SendToServer = true }.Save();
        new HistoryBuy { History = "gem1,gem2", SendToServer = true }.Save();
        new Award { ID = 3, Amount = 50, Consume = true, Desc = "هدیه" }.Save();
        RideInformation ride = mainEvents.Instance.RidesShow[1];
        ride.Buy = ride.Use = true;
        ride.Save();
        new RateInfo { Rated = true, Count = 2 }.Save();

        EngineHost.Reset();
        PublicDataControl.PDC = null;
        Scenes.Register();
        EngineHost.LoadScene("Intro");
        SaveInServer.Instance.SiteAddress = Game.Server.SiteAddress;
        Game.Restart();
        // 12.5 stored coins show as 1,250 and 3.25 gems as 325.
        Assert.Equal("1,250", Game.Find<Text>("txtCoin").text);
        Assert.Equal("325", Game.Find<Text>("txtGem").text);
        Assert.Equal(7, PublicDataControl.PDC.GameCount);
        Assert.True(PublicDataControl.PDC.setComment);
        Assert.True(mainEvents.Instance.RidesShow[1].Buy && mainEvents.Instance.RidesShow[1].Use);
        var h = new History();
        h.Reload();
        Assert.Equal("900;5000;40;2;1200;True;", h.ToString());
        var profile = new Profile();
        profile.Relaod();
        Assert.Equal("رضا;a@b.c;True;", profile.ToString());
        var buy = new HistoryBuy();
        buy.Relaod();
        Assert.Equal("gem1,gem2;True", buy.ToString());
        // Saving a blank profile or purchase record overwrites the old one, leaving empty fields.
        new Profile { SendToServer = true }.Save();
        profile.Relaod();
        Assert.Equal(";;True;", profile.ToString());
        new HistoryBuy().Save();
        buy.Relaod();
        Assert.Equal(";False", buy.ToString());
        var award = new Award();
        award.Relaod();
        Assert.Equal("3;50;True;هدیه;", award.ToString());
        var rate = new RateInfo();
        rate.Reload();
        Assert.True(rate.Rated);
        Assert.Equal(2, rate.Count);
        // The History record is kept under an encrypted key with an encrypted value that decrypts
        // to its ToString form.
        Assert.Equal(h.ToString(), Encryptor.Decrypt(PlayerPrefs.GetString(Encryptor.Encrypt("History"))));
        Game.NoErrors();
    }

    [Fact]
    public void LibraryHelpers()
    {
        Rig();
        // At 1/60 s per frame, a third argument of 1 gives a 1/60 share of the 10-to-25 gap, 0.25,
        // and 0 gives the whole 15. LerpSign gives the same with a minus sign, and 0 when
        // timeScale is 0.
        Assert.Equal(0.25f, Library.Lerp(10, 25, 1), 4);
        Assert.Equal(15, Library.Lerp(10, 25, 0));
        Time.timeScale = 0.5f;
        Assert.Equal(0.25f, Library.Lerp(25, 10, 1), 4);
        Assert.Equal(-0.25f, Library.LerpSign(10, 25, 1), 4);
        Assert.Equal(-15, Library.LerpSign(10, 25, 0));
        Time.timeScale = 0;
        Assert.Equal(0, Library.LerpSign(10, 25, 1));
        Assert.Equal(0.5f / 60, Library.LerpWithoutTimeScale(0, 1, 2), 5);
        // 30 of 120 is 25 percent; a 0 total gives 0 rather than dividing.
        Assert.Equal(25, Library.Percent(30f, 120f));
        Assert.Equal(0, Library.Percent(5f, 0f));
        Assert.Equal(20, Library.Percent(5f, 10f, 40f));
        Assert.Equal(3, Library.Percent(0f, 10f, 40f, 3f));
        Assert.Equal(20, Library.PercentValue(25f, 80f));
        Assert.Equal(4, Library.PercentValueMinMax(5, 10, 2, 6));
        Assert.Equal(4, Library.PercentValueMinMax(5, 10, 6, 2));
        Assert.Equal(4, Library.SignPercent(5, 10, 6, 2));
        Assert.Equal(2, Library.SignPercent(-5, 10, 6, 2));
        // Seconds become minutes:seconds with the fraction dropped. 3661 shows as 61:01, with
        // minutes not wrapped into hours.
        Assert.Equal("02:05", Library.SecondToHourFormat(125.7f));
        Assert.Equal("61:01", Library.SecondToHourFormat(3661.0));
        // FadeOut keeps the colour and sets alpha to the given value.
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.4f), Library.FadeOut(new Color(0.1f, 0.2f, 0.3f, 1), 0.4f));
    }

    /// <summary>Component copy, a sound played at a point that cleans itself up, and the world point under a screen position.</summary>
    [Fact]
    public void Library_ObjectHelpers()
    {
        Rig();
        Move original = Add<Move>(Make("Original"));
        original.Speed = 7;
        original.MirrorMove = true;
        GameObject target = Make("Target");
        // The copy is added to the target and carries the original's field values.
        Component copy = Library.CopyComponent((Component)original, target);
        Assert.Same(target.GetComponent<Move>(), copy);
        Assert.True(((Move)copy).MirrorMove);
        Assert.Equal(7, Library.CopyComponent(original, Make("Other")).Speed);

        // 500 samples at 1000 Hz last 0.5 s, so the sound object is gone by 0.6 s.
        AudioClip clip = AudioClip.Create("Hit", 500, 1, 1000, false);
        Library.PlaySoundAtPoint(new Vector3(1, 2, 3), null, clip);
        AudioSource sound = EngineHost.Roots().Find(g => g.GetComponent<AudioSource>() != null).GetComponent<AudioSource>();
        Assert.Equal(new Vector3(1, 2, 3), sound.transform.position);
        Assert.True(sound.isPlaying);
        Assert.Same(clip, sound.clip);
        EngineHost.RunSeconds(0.6f);
        Assert.True(sound == null);

        GameObject cam = Make("Camera", null, 0, 0, -10);
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<BoxCollider>(Make("Wall", null, 3, 4, 0)).size = new Vector3(2, 2, 2);
        // The camera sits at z -10 and the 2-unit wall is centred at (3, 4, 0), so the point under
        // (3, 4) is its front face at z -1. A position that misses the wall gives Vector3.zero.
        Assert.Equal(new Vector3(3, 4, -1), new Library().GetWorldPosition(new Vector3(3, 4, 0)));
        Assert.Equal(Vector3.zero, new Library().GetWorldPosition(new Vector3(30, 4, 0)));
        Game.NoErrors();
    }
}
