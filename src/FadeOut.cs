/*
 * Fades every Text, Image and RawImage under this object from full down to invisible once. Awake
 * records each control's alpha and hides it, and Start sets value to 1. Each Update with a nonzero
 * frame time subtracts a Library.Lerp step and applies value as alpha through Fade, raising
 * OnFadeFinish with FadeOut when value reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FadeOut : MonoBehaviour
{
    public delegate void FadeFinish(FadeType FT);

    public event FadeFinish OnFadeFinish;

    public float DelayTime;
    public float FadeDuartion = 5;
    public float DelayVisible = 1;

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

    private float value;
    private bool done;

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
            // Because value starts at 1, a control is shown only after value falls below its
            // recorded alpha: one stored at 0.5 stays hidden for the first half of the fade.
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
        this.value = 1;
    }

    void Update()
    {
        if (done)
            return;

        // Time.deltaTime is 0 while Time.timeScale is 0, so the fade pauses along with the game.
        if (Time.deltaTime == 0)
            return;

        value -= Library.Lerp(0, 1, FadeDuartion);
        Fade(value);

        if (value <= 0)
        {
            done = true;
            if (OnFadeFinish != null)
                OnFadeFinish(FadeType.FadeOut);
        }
    }

    public void OnDisable()
    {
        // Start does not run again on re-enable, so value stays 0 and the next Update drives it
        // below 0, finishing at once and raising FadeOut again.
        value = 0;
        done = false;
        Fade(0);
    }
}
