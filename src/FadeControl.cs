/*
 * Fades every Text, Image and RawImage under this object in and, optionally, out again. Awake
 * records each control's starting alpha and sets it to 0. Once DelayTime seconds have passed since
 * Start, Update raises the shared value by a Library.Lerp step each frame and Fade writes it as
 * the alpha, until value reaches 1 and OnFadeFinish reports FadeIn. If FadeOut is set, or
 * StartFadeOut is called, Update then waits DelayVisible seconds and steps value back down to 0,
 * reporting FadeOut. OnDisable resets the fade-in state and hides everything.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FadeControl : MonoBehaviour
{
    public delegate void FadeFinish(FadeType FT);
    public event FadeFinish OnFadeFinish;

    public float DelayTime;
    public float FadeDuartion = 5;
    public float DelayVisible = 1;
    public bool FadeOut; //Doneba ham ejra beshe

    public class TextOpacity
    {
        public Text Object;
        public float opacity;
    }

    public class ImageOpacity
    {
        public Image Object;
        public float opacity;
    }

    public class RawImageOpacity
    {
        public RawImage Object;
        public float opacity;
    }

    private float startTime;
    private float value;
    private float fadeInFinishTime;
    private bool done;
    private bool doneFadeOut;

    private List<TextOpacity> textControls = new List<TextOpacity>();
    private List<ImageOpacity> imageControls = new List<ImageOpacity>();
    private List<RawImageOpacity> rawImageControls = new List<RawImageOpacity>();

    public void Awake()
    {
        GetAndHideObject();
    }

    public Color FadeOutProcess(Color Current, float alpha)
    {
        return new Color(Current.r, Current.g, Current.b, alpha);
    }

    public void GetAndHideObject()
    {
        foreach (Text item in this.gameObject.GetComponentsInChildren<Text>())
        {
            textControls.Add(new TextOpacity() { Object = item, opacity = item.color.a });
            item.color = FadeOutProcess(item.color, 0);
        }
        foreach (Image item in this.gameObject.GetComponentsInChildren<Image>())
        {
            imageControls.Add(new ImageOpacity() { Object = item, opacity = item.color.a });
            item.color = FadeOutProcess(item.color, 0);
        }
        foreach (RawImage item in this.gameObject.GetComponentsInChildren<RawImage>())
        {
            rawImageControls.Add(new RawImageOpacity() { Object = item, opacity = item.color.a });
            item.color = FadeOutProcess(item.color, 0);
        }
    }

    public void Fade(float Value)
    {
        foreach (var item in textControls)
        {
            // An item is written only while the current value is below its recorded alpha, so it
            // stops at the last step under that alpha: with alpha 0.5 and steps of 0.25 it is set
            // to 0.25 and then left there.
            if (value < item.opacity)
                item.Object.color = FadeOutProcess(item.Object.color, Value);
        }

        foreach (var item in imageControls)
        {
            if (value < item.opacity)
                item.Object.color = FadeOutProcess(item.Object.color, Value);
        }

        foreach (var item in rawImageControls)
        {
            if (value < item.opacity)
                item.Object.color = FadeOutProcess(item.Object.color, Value);
        }
    }

    void Start()
    {
        startTime = Time.timeSinceLevelLoad;
        // With FadeOut false the fade-out counts as already done, so Update skips that branch and
        // stops once the fade-in finishes.
        doneFadeOut = !FadeOut;
        fadeInFinishTime = 0;
    }

    void Update()
    {
        if (done && doneFadeOut)
            return;

        if (Time.timeSinceLevelLoad >= startTime + DelayTime)
        {
            if (!done)
            {
                value += Library.Lerp(0, 1, FadeDuartion);
                Fade(value);

                if (value >= 1)
                {
                    done = true;
                    fadeInFinishTime = Time.timeSinceLevelLoad;
                    if (OnFadeFinish != null)
                        OnFadeFinish(FadeType.FadeIn);
                }
            }
        }

        // fadeInFinishTime stays 0 until the fade-in ends or StartFadeOut is called, which keeps
        // the fade-out from starting first.
        if (Time.timeSinceLevelLoad >= fadeInFinishTime + DelayVisible && !doneFadeOut && fadeInFinishTime > 0)
        {
            value -= Library.Lerp(0, 1, FadeDuartion);
            Fade(value);

            if (value <= 0)
            {
                doneFadeOut = true;
                if (OnFadeFinish != null)
                    OnFadeFinish(FadeType.FadeOut);
            }
        }
    }

    /// <summary>
    /// Starts the fade-out, which begins DelayVisible seconds from this call.
    /// </summary>
    public void StartFadeOut()
    {
        fadeInFinishTime = Time.timeSinceLevelLoad;
        doneFadeOut = false;
    }

    public void OnDisable()
    {
        // Start runs only once per component, so after re-enabling, startTime keeps its first
        // value and the fade-in restarts at once if DelayTime has already passed.
        value = 0;
        done = false;
        fadeInFinishTime = 0;
        Fade(0);
    }
}
