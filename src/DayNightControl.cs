/*
 * Blends light, sky and fog between a day look and a night look, and separately eases the fog
 * toward a new colour and new start and end distances. Change arms a day/night transition lasting
 * Duration seconds, and SetFog arms a fog change lasting its own duration. Update advances at most
 * one of the two per frame: a running fog change goes first. A fog change requested during a
 * transition waits until that transition ends. Nothing advances while
 * EnvironmentGenerator.Instance.Pause is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNightControl : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of a day/night transition; it is also the third argument of every
    /// Library.Lerp step in that transition.
    /// </summary>
    public float Duration = 4;
    public Light L;
    public float DayLightIntensity;
    public float NightLightIntensity;
    public Color DayFog;
    public Color NightFog;
    public Color DayLightColor;
    public Color NightLightColor;
    public RawImage DaySky;
    public RawImage NightSky;
    public RawImage SkyFog;
    /// <summary>
    /// Update flips this only when a transition finishes, so during a transition it still names the
    /// starting look.
    /// </summary>
    public DayNightStatus Status;
    public bool change;
    public float changeDuration;
    /// <summary>
    /// Total seconds of the fog change; elapsedFog counts the elapsed time, and Update passes
    /// the time left to Library.Lerp.
    /// </summary>
    private float durationFog;
    private bool changeFogColor;
    private Color newFogColor;
    private float elapsedFog;
    float startFog;
    float endFog;
    /// <summary>
    /// Marks a fog change requested during a day/night transition; when that transition ends it
    /// becomes changeFogColor.
    /// </summary>
    bool fogAfterDayNigh;
    public void Change()
    {
        change = true;
    }
    /// <summary>
    /// Restarts the fog timer and sets the targets. Example: called at Night with (a, b, 10, 60,
    /// 2), it sets newFogColor to b and DayFog to a, then eases toward b, 10 and 60 over two
    /// seconds.
    /// </summary>
    public void SetFog(Color newColorDay, Color NewColorNight, float Start, float End, float Duration)
    {
        startFog = Start;
        endFog = End;
        elapsedFog = 0;
        durationFog = Duration;
        if (Status == DayNightStatus.Day)
        {
            NightFog = NewColorNight;
            newFogColor = newColorDay;
        }
        else
        {
            newFogColor = NewColorNight;
            DayFog = newColorDay;
        }

        if (change)
        {
            changeFogColor = false;
            fogAfterDayNigh = true;
        }
        else
        {
            changeFogColor = true;
            fogAfterDayNigh = false;
        }
        // Runs in both branches, so DayFog always ends as newColorDay, while NightFog is replaced
        // only when Status is Day.
        DayFog = newColorDay;
    }

    public void Update()
    {
        if (EnvironmentGenerator.Instance.Pause)
            return;

        if (changeFogColor)
        {
            elapsedFog += Time.deltaTime;
            // The current fog colour is passed as both Source and From, so each step is measured
            // from where the fog is now toward newFogColor.
            RenderSettings.fogColor = calcColor(RenderSettings.fogColor, RenderSettings.fogColor, newFogColor, durationFog - elapsedFog);


            // The comparison chooses whether the Library.Lerp result is subtracted or added, so
            // the step's sign follows which side of startFog the distance is on; the end distance
            // below works the same way.
            if (RenderSettings.fogStartDistance > startFog)
            {
                RenderSettings.fogStartDistance -= Library.Lerp(RenderSettings.fogStartDistance, startFog, durationFog - elapsedFog);
            }
            else
            {
                RenderSettings.fogStartDistance += Library.Lerp(RenderSettings.fogStartDistance, startFog, durationFog - elapsedFog);
            }

            if (RenderSettings.fogEndDistance > endFog)
            {
                RenderSettings.fogEndDistance -= Library.Lerp(RenderSettings.fogEndDistance, endFog, durationFog - elapsedFog);
            }
            else
            {
                RenderSettings.fogEndDistance += Library.Lerp(RenderSettings.fogEndDistance, endFog, durationFog - elapsedFog);
            }

            SkyFog.color = RenderSettings.fogColor;

            // Once elapsed time reaches durationFog, the block below snaps colour and distances
            // exactly to their targets, so the stepwise easing need not land on them.
            changeFogColor = elapsedFog < durationFog;

            if (!changeFogColor)
            {
                SkyFog.color = newFogColor;
                RenderSettings.fogColor = newFogColor;

                RenderSettings.fogEndDistance = endFog;
                RenderSettings.fogStartDistance = startFog;
            }
        }

        else if (change)
        {
            // Elapsed time only decides when the transition ends; the steps below use Duration,
            // not Time.deltaTime.
            changeDuration += Time.deltaTime;

            switch (Status)
            {
                case DayNightStatus.Day:
                    if (L.intensity > NightLightIntensity)
                    {
                        L.intensity -= Library.Lerp(DayLightIntensity, NightLightIntensity, Duration);
                    }
                    NightSky.color = new Color(1, 1, 1, NightSky.color.a + Library.Lerp(0, 1, Duration));
                    L.color = calcColor(L.color, DayLightColor, NightLightColor, Duration);

                    RenderSettings.fogColor = calcColor(RenderSettings.fogColor, DayFog, NightFog, Duration);

                    break;
                case DayNightStatus.Night:
                    if (L.intensity < DayLightIntensity)
                    {
                        L.intensity += Library.Lerp(NightLightIntensity, DayLightIntensity, Duration);
                    }

                    NightSky.color = new Color(1, 1, 1, NightSky.color.a - Library.Lerp(1, 0, Duration));
                    L.color = calcColor(L.color, NightLightColor, DayLightColor, Duration);

                    RenderSettings.fogColor = calcColor(RenderSettings.fogColor, NightFog, DayFog, Duration);
                    break;
                default:
                    break;
            }

            SkyFog.color = RenderSettings.fogColor;

            // When Duration is exceeded, every value snaps to the target look and Status flips.
            // With Duration 4, this happens on the first frame after four seconds, whatever the
            // steps reached.
            if (changeDuration > Duration)
            {

                switch (Status)
                {
                    case DayNightStatus.Day:
                        L.intensity = NightLightIntensity;
                        L.color = NightLightColor;
                        NightSky.color = new Color(1, 1, 1, 1);
                        Status = DayNightStatus.Night;
                        break;
                    case DayNightStatus.Night:
                        L.intensity = DayLightIntensity;
                        L.color = DayLightColor;
                        NightSky.color = new Color(1, 1, 1, 0);
                        Status = DayNightStatus.Day;
                        break;
                    default:
                        break;
                }
                changeDuration = 0;
                change = false;

                if (fogAfterDayNigh)
                {
                    fogAfterDayNigh = false;
                    changeFogColor = true;
                }
            }
        }
    }

    public void Awake()
    {
        RenderSettings.fogColor = DayFog;
        SkyFog.color = RenderSettings.fogColor;
    }

    /// <summary>
    /// Adds one step per channel to Source: each step is Library.Lerp of the From and To channels
    /// with Duration, negated when From is greater than To. Nothing clamps the result to the 0 to 1
    /// range here.
    /// </summary>
    Color calcColor(Color Source, Color From, Color To, float Duration)
    {
        float R = Library.Lerp(From.r, To.r, Duration);
        float G = Library.Lerp(From.g, To.g, Duration);
        float B = Library.Lerp(From.b, To.b, Duration);
        float A = Library.Lerp(From.a, To.a, Duration);

        if (From.r > To.r)
        {
            R *= -1;
        }
        if (From.g > To.g)
        {
            G *= -1;
        }
        if (From.b > To.b)
        {
            B *= -1;
        }
        if (From.a > To.a)
        {
            A *= -1;
        }


        return new Color(Source.r + R, Source.g + G, Source.b + B, Source.a + A);
    }

    /// <summary>
    /// Jumps straight to a look without a transition and leaves the fog distances alone. The
    /// Status field follows the look, so the next Change blends away from it.
    /// </summary>
    public void Set(DayNightStatus Status)
    {
        this.Status = Status;
        switch (Status)
        {
            case DayNightStatus.Day:
                L.intensity = DayLightIntensity;
                NightSky.color = new Color(1, 1, 1, 0);
                L.color = DayLightColor;
                RenderSettings.fogColor = DayFog;
                break;
            case DayNightStatus.Night:
                L.intensity = NightLightIntensity;
                NightSky.color = new Color(1, 1, 1, 1);
                L.color = NightLightColor;
                RenderSettings.fogColor = NightFog;
                break;
        }
        SkyFog.color = RenderSettings.fogColor;
    }
}
