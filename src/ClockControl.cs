/*
 * Grows an Image's fill toward full each frame unless paused, raising OnFill on the frame it
 * reaches 1; enabling empties it and unpauses.
 */
using UnityEngine;
using UnityEngine.UI;
public class ClockControl : MonoBehaviour {

    public float FillSecond;
    public Image Clock;

    float amount;

    public delegate void Fill();
    public event Fill OnFill;
    public bool Pause { get; set; }

    public void Update()
    {
        if (Pause)
        {
            return;
        }
       
        // A full clock stops updating, so OnFill fires once per fill.
        if (Clock.fillAmount >=1)
        {
            return;
        }

        amount = Library.LerpWithoutTimeScale(0, 1, FillSecond);
        Clock.fillAmount += amount;

        if (Clock.fillAmount>=1 && OnFill != null)
        {
            OnFill();
        }

    }

    public void OnEnable()
    {
        Clock.fillAmount = 0;
        Pause = false;
    }

}
