/*
 * Shows a banner advert through the Adad Android plugin as soon as this component wakes, placed by
 * the two position enums set in the Inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum HPosition
{
    center = 0,
    left = 1,
    right = 2,
}

public enum VPosition
{
    bottom = 0,
    top = 1,
}

public class AdadShow : MonoBehaviour
{
    public static AdadShow Instance;
    public VPosition VerticalPosition;
    public HPosition HorizontalPosition = HPosition.center;
    private void Awake()
    {
        Instance = this;
        CreateBannerView();
    }


    public static void CreateBannerView()
    {
        // The enum member names, such as bottom or center, are the strings sent to the plugin, so
        // renaming a member changes what it receives. The method reads Instance, so it only works
        // after Awake has set it.
        string _vPos = Instance.VerticalPosition.ToString();
        string _hPos = Instance.HorizontalPosition.ToString();

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass adadUnityPlugin = new AndroidJavaClass("ir.adad.AdadUnityPlugin");
        adadUnityPlugin.CallStatic("createAdView", activity, _vPos, _hPos);
    }
}
