/*
 * Wraps rewarded video ads for a button. Awake publishes the static Instance, and Start
 * initialises the ad SDK with Key and calls RefreshButton. RefreshButton asks whether a
 * non-skippable video is available and, if one is, wires the button to PlayVideo. PlayVideo raises
 * OnClickPlayVideo and shows the video. In the SDK callback it raises OnFinishADPlay with the
 * button's name as Source, a success flag, the award and CoinAmount, then refreshes the button
 * again. Exceptions thrown during these calls are written to txtError.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SellPrice
{
    public Currency Type;
    public  double Value;
}
public class TapsellControl : MonoBehaviour {
    // Use this for initialization
    public static TapsellControl Instance;
    public Button btnShowVideo;
    public string Key;
    /// <summary>
    /// Award threshold used both for the availability check and for judging a finished video a
    /// success.
    /// </summary>
    public int MinimumAward;
    public SellPrice CoinAmount;
    public delegate void FinishADPlay(string Source,bool complete, int Award, SellPrice Coin);
    public event FinishADPlay OnFinishADPlay;
    public delegate void ClickPlayVideo(string Source);
    public event ClickPlayVideo OnClickPlayVideo;
    /// <summary>
    /// Holds the last availability result from RefreshButton's callback.
    /// </summary>
    public bool AvailableVideo;
    public Text txtError;
    public void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        DeveloperInterface.getInstance().init(Key);
        this.RefreshButton(btnShowVideo);
    }
    public void PlayVideo(Button btnSource, bool SetActive)
    {

        try
        {
            // Source is the button's GameObject name, so both events identify the button only by
            // name.
            if (OnClickPlayVideo != null)
                OnClickPlayVideo(btnSource.name);
            DeveloperInterface.getInstance().showNewVideo(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE, new System.Action<bool, bool, int>((connected, available, award) =>
            {
                //تلفن همراه متصل است
                //امکان نمایش ویدیو از شبکه تپسل وجود دارد
                bool Success = connected && available && !(award < MinimumAward);
                // Success needs a connection, an available video and an award at or above
                // MinimumAward. An award of 3 against a minimum of 5 reports false but still
                // passes the 3 along.
                if (OnFinishADPlay != null)
                    OnFinishADPlay(btnSource.name, Success, award, this.CoinAmount);
                this.RefreshButton(btnSource,SetActive);//بروز کردن دکمه بعد از مشاهده تبلیغات
            }));

        }
        catch (Exception error)
        {
            txtError.text = error.Message;
        }
    }

    public void RefreshButton(Button btnSource, bool SetActive = false)
    {
        try
        {
            // Listeners are cleared first, so repeated refreshes never stack PlayVideo handlers.
            // Until the callback answers, clicks do nothing.
            btnSource.onClick.RemoveAllListeners();
            DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward, //Minimum Video Award
                DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE, new System.Action<bool, bool>((connected, available) =>
                {
                    if (connected && available)
                    {
                        btnSource.interactable = true;
                        // SetActive also shows or hides the whole button; otherwise only
                        // interactable changes.
                        if (SetActive)
                            btnSource.gameObject.SetActive(true);
                        btnSource.onClick.AddListener(()=> {
                            PlayVideo(btnSource, SetActive);
                        });
                        this.AvailableVideo = true;
                    }
                    else
                    {
                        btnSource.interactable = false;
                        if (SetActive)
                            btnSource.gameObject.SetActive(false);
                        this.AvailableVideo = false;
                    }
                }));
        }
        catch (Exception error)
        {
            txtError.text=error.Message;
        }
    }


    //Destroy Static Instance to avoid creating another instance in next scene
    public void OnDestroy()
    {
        Instance = null;
    }
    /// <summary>
    /// Drops every subscriber of both events at once.
    /// </summary>
    public void CleareEvents()
    {
        this.OnClickPlayVideo = null;
        this.OnFinishADPlay = null;
    }
}
