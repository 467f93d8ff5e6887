// Stands in for the Tapsell rewarded-video SDK (DeveloperInterface), as TapsellControl and
// TapsellWrapper call it. No ad network is reached: the static settings below say what it answers.
// Answers travel as the SDK's do: a message to the TapsellObject's TapsellWrapper, which hands the
// string back to notifyCtaAvailability/notifyVideo ("t"/"f" flags and the award, ';'-separated).
using System;

public class DeveloperInterface
{
    public const int VideoPlay_TYPE_NON_SKIPPABLE = 1;

    /// <summary>What the ad network answers, applied on each call.</summary>
    public static bool Connected = true;
    public static bool VideoAvailable = true;
    /// <summary>When true the video is watched to the end and earns the minimum award; else 0.</summary>
    public static bool WatchedToEnd = true;

    private static DeveloperInterface instance;
    private TapsellObject tapsellObject;
    private Action<bool, bool> ctaAction;
    private Action<bool, bool, int> videoAction;

    public static DeveloperInterface getInstance()
    {
        if (instance == null)
            instance = new DeveloperInterface();
        if (instance.tapsellObject == null || instance.tapsellObject.gameObject == null)
            instance.tapsellObject = new TapsellObject();
        return instance;
    }

    public void init(string key)
    {
    }

    public void checkCtaAvailability(int minimumAward, int type, Action<bool, bool> action)
    {
        ctaAction = action;
        tapsellObject.gameObject.SendMessage("notifyCtaAvailability", flag(Connected) + ";" + flag(Connected && VideoAvailable));
    }

    public void showNewVideo(int minimumAward, int type, Action<bool, bool, int> action)
    {
        videoAction = action;
        bool played = Connected && VideoAvailable;
        int award = played && WatchedToEnd ? minimumAward : 0;
        tapsellObject.gameObject.SendMessage("notifyVideo", flag(Connected) + ";" + flag(played) + ";" + award);
    }

    public void notifyCtaAvailability(string str)
    {
        string[] parts = str.Split(';');
        Action<bool, bool> action = ctaAction;
        ctaAction = null;
        if (action != null)
            action(parts[0] == "t", parts[1] == "t");
    }

    public void notifyVideo(string str)
    {
        string[] parts = str.Split(';');
        Action<bool, bool, int> action = videoAction;
        videoAction = null;
        if (action != null)
            action(parts[0] == "t", parts[1] == "t", int.Parse(parts[2]));
    }

    private static string flag(bool value)
    {
        return value ? "t" : "f";
    }
}
