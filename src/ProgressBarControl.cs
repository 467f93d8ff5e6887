/*
 * Drives a 0 to 100 UI slider and its fill image. Setting Value stores the target and updates an
 * optional caption. The slider then either jumps to the target at once or is stepped toward it by
 * Update each frame. Whenever the slider moves with Gradient on, calcColor recolors the fill from
 * StartColor toward EndColor, passing through MidColor at the halfway point when ThreeColor is
 * set. Visible shows or hides the slider together with the action button, caption and label. Awake
 * must run before Value is set, because it fixes the slider range that the color split depends on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarControl : MonoBehaviour
{
    public Text Caption;
    public Text Lable;
    public bool ShowValueInCaption;
    public bool ShowPercentInCaption;
    public Slider Progress;
    public Image FillProgress;
    [Header("Color")]
    public Color StartColor = Color.red;
    public bool Gradient = true;
    public Color EndColor = Color.green;
    public bool ThreeColor = true;
    public Color MidColor = Color.yellow;
    public bool ShowCaption = true;
    public bool ShowLable = true;
    [Header("Other Settings")]
    public Button btnAction;
    public Text CaptionBtnAction;
    public Image imgButton;
    public bool ChangeValueWithAnimation;
    /// <summary>
    /// Per-frame step worked out in Update; it is negative when the slider has to move down.
    /// </summary>
    private float changeValueForAniamtion;
    public float AnimationSpeed = 1.0f;
    /// <summary>
    /// Once a step shrinks to this size or less, the slider snaps to the target and the animation
    /// stops.
    /// </summary>
    private float Tolerances = 0.0002f;
    public float value;
    /// <summary>
    /// Set by the Value setter. Update only acts on it while ChangeValueWithAnimation is also on.
    /// </summary>
    private bool changeValue;
    // Use this for initialization
    public void Awake ()
    {
        //Min Max of Progress slider
        Progress.minValue = 0;
        // The range is fixed at 0 to 100. The three-color gradient splits at a hard-coded 50, so
        // it only lines up with this range.
        Progress.maxValue = 100;
        //Change Color
        FillProgress.color = StartColor;
        //Change Visibility
        if (Caption != null)
            Caption.gameObject.SetActive(ShowCaption);
        if (Lable != null)
            Lable.gameObject.SetActive(ShowLable);
    }
    #region Properties
    public float Value
    {
        get
        {
            // Rounds the stored target, not the slider position, to two decimals: 33.456 reads as
            // 33.46.
            return (float)Math.Round(value, 2);
        }
        set
        {
            this.value = value;
            // A target of 0 always jumps straight there, even with animation on. Any other target
            // with animation on waits for Update to move the slider.
            if (!ChangeValueWithAnimation || value == 0)
            {
                Progress.value = value;
                if (Gradient)
                    calcColor();
            }
            changeValue = true;
            // The caption shows the target right away, before the animation reaches it. With both
            // caption flags set, 42.6 gives "% 43".
            if (Caption != null)
                if (ShowValueInCaption)
                    Caption.text = (ShowPercentInCaption ? "% " : string.Empty) + Mathf.RoundToInt(this.value);
        }
    }
    public Color ColorProgress
    {
        get
        {
            return StartColor;
        }
        set
        {
            // Assigning a color paints the fill at once, replacing any gradient color until the
            // next calcColor.
            StartColor = value;
            FillProgress.color = StartColor;
        }
    }
    public bool Visible
    {
        get
        {
            return Progress.gameObject.activeSelf;
        }
        set
        {
            Progress.gameObject.SetActive(value);
            if (btnAction != null)
                btnAction.gameObject.SetActive(value);
            if (Caption != null)
                Caption.gameObject.SetActive(value && ShowCaption);
            if (Lable != null)
                Lable.gameObject.SetActive(value && ShowLable);
        }
    }

    #endregion
    //For Use Animation
    // Update is called once per frame
    void Update ()
    {
        if (changeValue)
        {
            if (ChangeValueWithAnimation)
                if (Progress.value != value)
                {
                    // The step size comes from Library.Lerp, given the current slider position,
                    // the target and AnimationSpeed.
                    changeValueForAniamtion = Library.Lerp(Progress.value, value, AnimationSpeed);
                    // Negated when the slider is above the target, so the addition below moves it
                    // downward.
                    if (Progress.value > value)
                        changeValueForAniamtion *= -1;
                    if (Mathf.Abs(changeValueForAniamtion) <= Tolerances)
                    {
                        Progress.value = value;
                        changeValue = false;
                    }
                    else
                        Progress.value += changeValueForAniamtion;
                    if (Gradient)
                        calcColor();
                }
        }
    }
    private void calcColor()
    {
        float R, G, B, A;
        // Three-color mode splits at 50. Below it, the slider value over a span of 50 blends
        // StartColor toward MidColor. From 50 up, value minus 50 over 50 blends MidColor toward
        // EndColor, so a value of 75 passes 25 of 50 to the upper pair.
        if (ThreeColor)
        {
            if (Progress.value < 50)
            {
                R = Library.PercentValueMinMax(Progress.value, 50, StartColor.r, MidColor.r);
                G = Library.PercentValueMinMax(Progress.value, 50, StartColor.g, MidColor.g);
                B = Library.PercentValueMinMax(Progress.value, 50, StartColor.b, MidColor.b);
                A = Library.PercentValueMinMax(Progress.value, 50, StartColor.a, MidColor.a);
            }
            else
            {
                R = Library.PercentValueMinMax(Progress.value - 50, 50, MidColor.r, EndColor.r);
                G = Library.PercentValueMinMax(Progress.value - 50, 50, MidColor.g, EndColor.g);
                B = Library.PercentValueMinMax(Progress.value - 50, 50, MidColor.b, EndColor.b);
                A = Library.PercentValueMinMax(Progress.value - 50, 50, MidColor.a, EndColor.a);
            }
        }
        else
        {
            // Two-color mode spans the whole range, passing the slider value and maxValue, which
            // is 100.
            R = Library.PercentValueMinMax(Progress.value, Progress.maxValue, StartColor.r, EndColor.r);
            G = Library.PercentValueMinMax(Progress.value, Progress.maxValue, StartColor.g, EndColor.g);
            B = Library.PercentValueMinMax(Progress.value, Progress.maxValue, StartColor.b, EndColor.b);
            A = Library.PercentValueMinMax(Progress.value, Progress.maxValue, StartColor.a, EndColor.a);
        }
        FillProgress.color = new Color(R, G, B, A);
    }
}
