/*
 * Turns a button into a cooldown control. A click disables the button and marks it in use. Update
 * then drains ImageToClock over InUseTime seconds and refills it over DisableTime seconds, and a
 * full image makes the button clickable again. ChangedStatus fires on the click, on entering
 * Disable, and with State.Fill when the refill completes. Nothing advances while
 * EnvironmentGenerator.Instance.Pause is set or while ImageToClock is missing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
[RequireComponent(typeof(Button))]
public class clockButton : MonoBehaviour {
    public delegate void ChangeStatus(EventArgClock arg);
    public event ChangeStatus ChangedStatus;
    public float InUseTime;
    public float DisableTime;
    [Tooltip("0 is Unlimited")]
    public bool InUse;
    public State CurrentState;
    /// <summary>
    /// Time.time of the last click, passed along in every ChangedStatus event.
    /// </summary>
    public float LastUse;
    public Button btn;
    public Image ImageToClock;
    public GameObject Back01;
    public GameObject Back02;
    public float OpacityWhenDisable=0.7f;
    /// <summary>
    /// Interactable/Not Interactable
    /// </summary>
    public bool ButtonInteractable
    {
        get
        {
            if (btn == null)
                return false;
            return btn.interactable;
        }
        set
        {
            if (btn == null)
                return;
            btn.interactable = value;
            // Back01 and Back02 must be assigned whenever btn is, since they follow the
            // interactable state.
            Back01.SetActive(value);
            Back02.SetActive(value);
            
        }
    }
    // Use this for initialization
    void Awake()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(()=> { Click(); });
    }
    private void Click()
    {
        ButtonInteractable = false;
        LastUse = Time.time;
        InUse = true;
        // The click event reports the current state, which is still Active at this point.
        if (ChangedStatus != null)
            ChangedStatus(new EventArgClock() { LastUse = LastUse, Status = CurrentState });
    }
    // Update is called once per frame
    void Update()
    {
        if (ImageToClock == null)
            return;
        if (EnvironmentGenerator.Instance.Pause)
            return;
        switch (CurrentState)
        {
            case State.Active:
                if(InUse)
                 FromActiveToDisable();
                break;
            case State.Disable:
                FromDisableToActive();
                break;
            default:
                break;
        }
    }
    private void FromActiveToDisable()
    {
        // Image.fillAmount is clamped to 0..1, so the drain reaches exactly 0 and this check ends
        // the use phase.
        if (ImageToClock.fillAmount == 0)
        {
            InUse = false;
            ImageToClock.fillClockwise = true;
            CurrentState = State.Disable;
            if (ChangedStatus != null)
                ChangedStatus(new EventArgClock() { LastUse = LastUse, Status = CurrentState });
        }
        else
        {
            // Empties a full image in InUseTime seconds: with 5, the fill drops by about 0.2 per
            // second.
            ImageToClock.fillAmount -= ((1.0f / InUseTime) * Time.deltaTime);
        }
    }
    private void FromDisableToActive()
    {
        if (ImageToClock.fillAmount == 1)
        {
            ButtonInteractable = true;
            InUse = false;
            CurrentState = State.Active;
            ImageToClock.fillClockwise = false;
            // Completion of the refill is reported as State.Fill, not as the new Active state.
            if (ChangedStatus != null)
                ChangedStatus(new EventArgClock() { LastUse = LastUse, Status = State.Fill });
        }
        else
        {
            ImageToClock.fillAmount += ((1.0f / DisableTime) * Time.deltaTime);
        }
    }
    /// <summary>
    /// This method will disable the button and start cooling from the beginning
    /// </summary>
    public void SetDisable()
    {
            InUse = false;
            ImageToClock.fillClockwise = true;
            CurrentState = State.Disable;
            // Restarting from an empty image means the refill always takes a full DisableTime,
            // wherever the previous cycle stood.
            ImageToClock.fillAmount = 0;
            ButtonInteractable = false;
    }
    public void SetAction(Action click)
    {
        // All listeners are cleared here, so Click is added back first and the cooldown starts
        // before the caller's action runs.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(()=> { Click(); });
        btn.onClick.AddListener(() => { click(); });
    }
}
public class EventArgClock
{
    public float LastUse;
    public State Status;
}
