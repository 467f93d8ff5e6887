/*
 * Drives the game's environment and UI components through the engine host and checks their visible
 * state as simulated time passes. HoldWorld opens the menu and disables the environment generator
 * so that only its day/night control advances. Rig resets the engine for components built outside
 * any scene, and Off creates objects inactive so the test can assign fields before SetActive(true)
 * starts them. Time moves through Game.Run script commands or EngineHost.Step and RunSeconds, and
 * most tests finish with Game.NoErrors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public partial class WidgetTests
{
    /// <summary>The menu with the world generator held still but unpaused, so only the day/night runs.</summary>
    static DayNightControl HoldWorld()
    {
        Game.Menu();
        // Disabling the component stops the generator's own Update. Pause is still set false
        // because the day/night control freezes while it is true, as the second day/night test
        // shows.
        EnvironmentGenerator.Instance.enabled = false;
        EnvironmentGenerator.Instance.Pause = false;
        return EnvironmentGenerator.Instance.DayNight;
    }

    /// <summary>A bare engine for components that live in no scene, with an unpaused world generator that never wakes.</summary>
    static void Rig()
    {
        EngineHost.Reset();
        // Printed is cleared before Print is hooked to it, so each test sees only its own output.
        Game.Printed.Clear();
        EngineHost.Print = s => Game.Printed.Add(s);
        EnvironmentGenerator.Instance = Off("World").AddComponent<EnvironmentGenerator>();
    }

    /// <summary>
    /// Unity does not run Awake or OnEnable on an inactive object, so components added here wait
    /// until the test activates them.
    /// </summary>
    static GameObject Off(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each channel, alpha included, must differ by strictly less than d. With the default d of
    /// 0.01, an actual green of 0.465 still matches an expected 0.46.
    /// </summary>
    static void Near(Color e, Color a, float d = 0.01f)
    {
        Assert.True(Mathf.Abs(e.r - a.r) < d && Mathf.Abs(e.g - a.g) < d && Mathf.Abs(e.b - a.b) < d && Mathf.Abs(e.a - a.a) < d, e + " != " + a);
    }

    [Fact]
    public void DayNightAndFog()
    {
        DayNightControl dn = HoldWorld();
        Light light = dn.L;
        EnvironmentGenerator env = EnvironmentGenerator.Instance;
        WorldType world = env.Worlds[env.CurrentWorldIndex];
        // Halfway through the fog fade, the ranges put the start distance at StartFog/2 and the
        // end at 150 + EndFog/2. That is the midpoint between 0 and StartFog, and between 300 and
        // EndFog, over about ten seconds.
        Game.Run("seconds 5");
        Assert.InRange(RenderSettings.fogStartDistance, world.StartFog / 2 - 0.5f, world.StartFog / 2 + 0.5f);
        Assert.InRange(RenderSettings.fogEndDistance, 150 + world.EndFog / 2 - 3, 150 + world.EndFog / 2 + 3);
        // By 10.1 seconds the fade is over, so the targets must match exactly.
        Game.Run("seconds 5.1");
        Assert.Equal(world.StartFog, RenderSettings.fogStartDistance);
        Assert.Equal(world.EndFog, RenderSettings.fogEndDistance);
        Assert.Equal(world.DayFog, dn.SkyFog.color);

        // Two seconds into the transition, Status still reads Day. Intensity is near 0.65, halfway
        // from 1 to 0.3, and the night sky's alpha is near 0.5.
        dn.Change();
        Game.Run("seconds 2");
        Assert.Equal(DayNightStatus.Day, dn.Status);
        Assert.InRange(light.intensity, 0.6f, 0.7f);
        Assert.InRange(dn.NightSky.color.a, 0.45f, 0.55f);
        Game.Run("seconds 2.1");
        Assert.Equal(DayNightStatus.Night, dn.Status);
        Assert.Equal(0.3f, light.intensity);
        Assert.Equal(dn.NightLightColor, light.color);
        Assert.Equal(1, dn.NightSky.color.a);
        Near(dn.NightFog, RenderSettings.fogColor, 0.02f);

        // Set applies the day values at once, with no transition.
        dn.Set(DayNightStatus.Day);
        Assert.Equal(1, light.intensity);
        Assert.Equal(Color.white, light.color);
        Assert.Equal(0, dn.NightSky.color.a);
        Assert.Equal(dn.DayFog, dn.SkyFog.color);
        Assert.Equal(DayNightStatus.Day, dn.Status);
        Game.NoErrors();
    }

    /// <summary>A fog change asked for during a transition waits for it; pause freezes both; night turns back to day.</summary>
    [Fact]
    public void DayNight_FogWaitsForTransitionAndPauseFreezes()
    {
        DayNightControl dn = HoldWorld();
        // The last argument is the fade time here, since 0.6 seconds later this fog is finished
        // and the day/night change starts from it.
        dn.SetFog(dn.DayFog, dn.NightFog, 20, 120, 0.5f);
        Game.Run("seconds 0.6");
        dn.Change();
        Game.Run("seconds 1");
        // This fog request arrives one second into the change and must wait. One second later the
        // start distance is still 20.
        dn.SetFog(Color.red, Color.green, 5, 50, 1);
        Game.Run("seconds 1");
        Assert.Equal(20, RenderSettings.fogStartDistance);
        // While paused, three seconds pass with the light intensity unchanged.
        EnvironmentGenerator.Instance.Pause = true;
        float intensity = dn.L.intensity;
        Game.Run("seconds 3");
        Assert.Equal(intensity, dn.L.intensity);
        EnvironmentGenerator.Instance.Pause = false;
        // Two seconds before the pause plus 2.1 after it complete the four-second change. The
        // queued fog is then partway from 20 toward 5.
        Game.Run("seconds 2.1");
        Assert.Equal(DayNightStatus.Night, dn.Status);
        Assert.InRange(RenderSettings.fogStartDistance, 5.1f, 19.9f);
        // The queued fog has a one-second fade, so it reaches 5 and 50 exactly.
        Game.Run("seconds 1");
        Assert.Equal(5, RenderSettings.fogStartDistance);
        Assert.Equal(50, RenderSettings.fogEndDistance);

        // Night to day takes the same course in reverse: intensity near 0.65 after two seconds,
        // full day after 4.1.
        dn.Change();
        Game.Run("seconds 2");
        Assert.InRange(dn.L.intensity, 0.6f, 0.7f);
        Game.Run("seconds 2.1");
        Assert.Equal(DayNightStatus.Day, dn.Status);
        Assert.Equal(1, dn.L.intensity);
        Assert.Equal(0, dn.NightSky.color.a);
        Game.NoErrors();
    }

    [Fact]
    public void UIWidgets()
    {
        Game.Boot();
        Image logo = Game.Find<Image>("Logo");
        Assert.Equal(0, logo.color.a);
        // The logo starts transparent and is about half visible at 1.25 seconds.
        Game.Run("seconds 1.25");
        Assert.InRange(logo.color.a, 0.4f, 0.6f);

        Game.Restart();
        Game.Run("click btnShowRides");
        Game.Run("send MainCamera Execute showRides");
        Text description = Game.Find<Text>("txtDescription");
        // The description is compared in its Fa.faConvert form, so the typed text is the converted
        // string.
        string full = Fa.faConvert("موتور: با دو لمس دو بار می‌پرد");
        // After ten frames only part of the text has been typed. After two more seconds all of it
        // has.
        Game.Run("frames 10");
        Assert.InRange(description.text.Length, 1, full.Length - 1);
        Game.Run("seconds 2");
        Assert.Equal(full, description.text);

        Game.Run("click btnHideRides");
        Game.Run("send MainCamera Execute showMenu");
        Game.Run("click btnScore");
        // The toggle must open BestMeterPanel and close ScorePanel. SetPanel(3) must then leave
        // BestMeterPanel open.
        Game.Run("toggle tglBestMeter");
        Assert.True(Game.IsOpen("BestMeterPanel"));
        Assert.False(Game.IsOpen("ScorePanel"));
        Game.Find<Tabs>("Score").SetPanel(3);
        Assert.True(Game.IsOpen("BestMeterPanel"));
        Game.NoErrors();
    }

    [Fact]
    public void ProgressBar_ColoursByValueAndAnimation()
    {
        Rig();
        GameObject go = Off("Bar");
        var bar = Add<ProgressBarControl>(go);
        bar.Progress = Add<Slider>(Make("Slider", go));
        bar.FillProgress = Add<Image>(Make("Fill", go));
        bar.Caption = Add<Text>(Make("Caption", go));
        bar.ShowValueInCaption = bar.ShowPercentInCaption = true;
        go.SetActive(true);
        Image fill = bar.FillProgress;
        // With three colours the fill goes red, then yellow at 50, then green at 100. At 25 it
        // sits between red and yellow, near (1, 0.46, 0.008).
        Assert.Equal(Color.red, fill.color);
        bar.Value = 25;
        Near(new Color(1, 0.46f, 0.008f, 1), fill.color);
        bar.Value = 50;
        Assert.Equal(Color.yellow, fill.color);
        bar.Value = 100;
        Near(Color.green, fill.color);
        bar.Value = 42.6f;
        // 42.6 is rounded to 43, and the caption puts the percent sign first.
        Assert.Equal("% 43", bar.Caption.text);
        // With two colours, 50 is an even mix of red and green: (0.5, 0.5, 0).
        bar.ThreeColor = false;
        bar.Value = 50;
        Near(new Color(0.5f, 0.5f, 0, 1), fill.color);

        bar.ChangeValueWithAnimation = true;
        bar.AnimationSpeed = 0.1f;
        // With animation on, the slider keeps 50 at first and climbs over frames. Five steps land
        // it between 60 and 85, and two seconds reach 90. There the two-colour fill is (0.1, 0.9,
        // 0).
        bar.Value = 90;
        Assert.Equal(50, bar.Progress.value);
        EngineHost.Step(5);
        Assert.InRange(bar.Progress.value, 60, 85);
        EngineHost.RunSeconds(2);
        Assert.Equal(90, bar.Progress.value);
        Near(new Color(0.1f, 0.9f, 0, 1), fill.color);
        // Setting 0 is expected to show on the slider at once, even with animation on.
        bar.Value = 0;
        Assert.Equal(0, bar.Progress.value);
        Game.NoErrors();
    }

    /// <summary>The game-over clock fills in real time (the game is stopped), holds on Pause, fires once, restarts when shown again.</summary>
    [Fact]
    public void ClockControl_FillsInRealTime()
    {
        Rig();
        GameObject go = Off("Clock");
        var clock = Add<ClockControl>(go);
        clock.FillSecond = 1;
        clock.Clock = Add<Image>(Make("Image", go));
        int fills = 0;
        clock.OnFill += () => fills++;
        go.SetActive(true);
        Assert.Equal(0, clock.Clock.fillAmount);
        // timeScale is 0, yet half a second fills half the one-second clock, so the fill follows
        // unscaled time.
        Time.timeScale = 0;
        EngineHost.RunSeconds(0.5f);
        Assert.InRange(clock.Clock.fillAmount, 0.45f, 0.55f);
        clock.Pause = true;
        float held = clock.Clock.fillAmount;
        EngineHost.RunSeconds(1);
        Assert.Equal(held, clock.Clock.fillAmount);
        // Another full second overshoots the remaining half. Fill must stop at 1, and OnFill must
        // fire exactly once.
        clock.Pause = false;
        EngineHost.RunSeconds(1);
        Assert.Equal(1, clock.Clock.fillAmount);
        Assert.Equal(1, fills);
        // Re-enabling the object starts the clock again from empty.
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(0, clock.Clock.fillAmount);
    }

    [Fact]
    public void ClockButton_UseThenCoolDown()
    {
        Rig();
        GameObject go = Off("Forghon");
        var clock = Add<clockButton>(go);
        clock.InUseTime = 1;
        clock.DisableTime = 2;
        clock.ImageToClock = Add<Image>(Make("Clock", go));
        clock.Back01 = Make("Back01", go);
        clock.Back02 = Make("Back02", go);
        var events = new List<State>();
        clock.ChangedStatus += e => events.Add(e.Status);
        go.SetActive(true);
        var order = new List<bool>();
        // The action records InUse, and the recorded true shows the button is already in use when
        // the action runs.
        clock.SetAction(() => order.Add(clock.InUse));
        clock.btn.onClick.Invoke();
        Assert.Equal(new[] { true }, order);
        Assert.False(clock.btn.interactable);
        Assert.False(clock.Back01.activeSelf);
        EngineHost.RunSeconds(0.5f);
        Assert.InRange(clock.ImageToClock.fillAmount, 0.45f, 0.55f);
        // After 1.1 seconds the one-second use is over and the button is in Disable. After 2.1
        // more it is Active again, which covers the two-second DisableTime.
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(State.Disable, clock.CurrentState);
        EngineHost.RunSeconds(2.1f);
        Assert.Equal(State.Active, clock.CurrentState);
        Assert.True(clock.btn.interactable);
        Assert.True(clock.Back02.activeSelf);
        // The expected ChangedStatus order is Active on enable, then Disable, then Fill.
        Assert.Equal(new[] { State.Active, State.Disable, State.Fill }, events);
        // SetDisable empties the clock image and makes the button non-interactive at once.
        clock.SetDisable();
        Assert.Equal(0, clock.ImageToClock.fillAmount);
        Assert.False(clock.btn.interactable);
        Assert.Equal(State.Disable, clock.CurrentState);
        Game.NoErrors();
    }

    /// <summary>FadeControl fades in after its delay, stays, fades out, reporting both; it and FadeOut hold while time is stopped.</summary>
    [Fact]
    public void Fades_InThenOut()
    {
        Rig();
        GameObject a = Off("FadeControl");
        var fc = Add<FadeControl>(a);
        fc.DelayTime = 0.5f;
        fc.FadeDuartion = 1;
        fc.FadeOut = true;
        Image image = Add<Image>(Make("Image", a));
        var seen = new List<FadeType>();
        fc.OnFadeFinish += t => seen.Add(t);
        GameObject b = Off("FadeOut");
        var fo = Add<FadeOut>(b);
        fo.FadeDuartion = 1;
        Text text = Add<Text>(Make("Text", b));
        fo.OnFadeFinish += t => seen.Add(t);
        a.SetActive(true);
        b.SetActive(true);
        Assert.Equal(0, image.color.a);
        // At 0.4 seconds the image is still inside its 0.5-second delay. The text has faded out by
        // about 0.4, leaving alpha near 0.6.
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(0, image.color.a);
        Assert.InRange(text.color.a, 0.55f, 0.65f);
        // Ten frames at timeScale 0 must not move either fade.
        Time.timeScale = 0;
        EngineHost.Step(10);
        Assert.InRange(text.color.a, 0.55f, 0.65f);
        Time.timeScale = 1;
        EngineHost.RunSeconds(1);
        // 1.4 seconds in, minus the 0.5-second delay, leaves the one-second fade-in about 0.9
        // done.
        Assert.InRange(image.color.a, 0.85f, 0.95f);
        Time.timeScale = 0;
        EngineHost.Step(10);
        Time.timeScale = 1;
        // Only the FadeOut object has finished so far, so its report is the only one.
        Assert.Equal(new[] { FadeType.FadeOut }, seen);
        Assert.InRange(text.color.a, -0.02f, 0.02f);
        EngineHost.RunSeconds(1.6f);
        // FadeIn is reported once the image is fully shown. The image is then halfway through
        // fading out, and 0.6 seconds later it reports FadeOut at alpha near 0.
        Assert.Equal(new[] { FadeType.FadeOut, FadeType.FadeIn }, seen);
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(new[] { FadeType.FadeOut, FadeType.FadeIn, FadeType.FadeOut }, seen);
        Assert.InRange(image.color.a, -0.02f, 0.02f);
    }

    /// <summary>FadeControl and FadeIn: StartFadeOut fades a shown element out after DelayVisible; one disabled before that fades in again first.</summary>
    [Fact]
    public void Fades_StartFadeOutAndReenable()
    {
        Rig();
        // dynamic lets one loop set the same members on two component types that share no declared
        // interface here.
        foreach (dynamic fade in new MonoBehaviour[] { Add<FadeControl>(Off("FadeControl")), Add<FadeIn>(Off("FadeIn")) })
        {
            fade.FadeDuartion = 1f;
            fade.DelayVisible = 0.2f;
            GameObject go = fade.gameObject;
            Image image = Add<Image>(Make("Image", go));
            go.SetActive(true);
            EngineHost.RunSeconds(1.1f);
            Assert.InRange(image.color.a, 0.95f, 1f);
            // The object is disabled right after StartFadeOut, before DelayVisible has passed.
            // After re-enabling, 0.6 seconds finds it fading in again, and two seconds later it
            // has faded out.
            fade.StartFadeOut();
            go.SetActive(false);
            go.SetActive(true);
            EngineHost.RunSeconds(0.6f);
            Assert.InRange(image.color.a, 0.5f, 0.7f);
            EngineHost.RunSeconds(2);
            Assert.InRange(image.color.a, -0.02f, 0.02f);
        }
    }

    [Fact]
    public void Fa_LetterFormsAndLineOrder()
    {
        // Each expected string has every letter in a positional presentation form. A run's letters
        // are reversed, so the first letter comes last.
        Assert.Equal("\uFE8F", Fa.faConvert("ب"));
        Assert.Equal("\uFE90\uFE92\uFE91", Fa.faConvert("ببب"));
        Assert.Equal("\uFE8F\uFEA9", Fa.faConvert("دب"));
        Assert.Equal("\uFEAA\uFE91", Fa.faConvert("بد"));
        Assert.Equal("\uFE8E\uFEE0\uFE91", Fa.faConvert("بلا"));
        // On a mixed line, the digits and Latin words come first and the Persian word last. Each
        // line is converted on its own, with its line break kept.
        Assert.Equal("123 abc \uFEE1\uFE8E\uFEE0\uFEB3\r\n(\uFE8F)", Fa.faConvert("سلام 123 abc\r\n(ب)"));
    }

    [Fact]
    public void RTLText_BreaksLinesRightToLeft()
    {
        Rig();
        Text t = Add<Text>(Make("Text"));
        // At width 140 the six words wrap into two lines of three, each converted separately. At
        // width 400 everything fits on one line and the outer spaces are dropped.
        t.rectTransform.sizeDelta = new Vector2(140, 100);
        RTLText.CRTL(t, "سلام سلام سلام دوستان عزیز ما");
        Assert.Equal(Fa.faConvert("سلام سلام سلام") + "\r\n" + Fa.faConvert("دوستان عزیز ما"), t.text);
        t.rectTransform.sizeDelta = new Vector2(400, 100);
        RTLText.CRTL(t, " کتاب مدادها دفتر ");
        Assert.Equal(Fa.faConvert("کتاب مدادها دفتر"), t.text);
    }

    [Fact]
    public void FPSCounters()
    {
        Game.Menu();
        Game.Run("seconds 2");
        // The menu's GUI label is read after its five-character "FPS: " prefix and must be within
        // one of 60.
        Assert.InRange(int.Parse(EngineHost.GuiLabels.Find(l => l.StartsWith("FPS: ")).Substring(5)), 59, 61);
        Rig();
        GameObject go = Off("HUD");
        var fp = Add<showFP>(go);
        fp.FPS = Add<Text>(Make("FPS", go));
        var hud = Add<Exploder.HUDFPS>(go);
        hud.txt = Add<Text>(Make("HUD", go));
        go.SetActive(true);
        EngineHost.RunSeconds(2.1f);
        // showFP writes a whole number, while HUDFPS writes two decimals followed by " FPS".
        Assert.Equal("60", fp.FPS.text);
        Assert.Equal("60.00 FPS", hud.txt.text);
        Game.NoErrors();
    }
}
