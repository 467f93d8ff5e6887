using UnityEngine;

/// <summary>
/// Types a text into the UI Text on the same object a few letters at a time. Persian text goes
/// through Fa, so each step shows the part typed so far in its joined, right-to-left form, and
/// the last step shows the whole text converted.
/// </summary>
public class TextAnimation : MonoBehaviour
{
    /// <summary>
    /// Letters typed per second.
    /// </summary>
    public float Speed = 30;

    private UnityEngine.UI.Text txt;
    private string text = string.Empty;
    private float typed;

    /// <summary>
    /// Setting it starts typing the new text from its first letter.
    /// </summary>
    public string Text
    {
        get { return text; }
        set
        {
            text = value == null ? string.Empty : value;
            typed = 0;
            show(0);
        }
    }

    void Update()
    {
        if (typed >= text.Length)
            return;
        typed += Speed * Time.deltaTime;
        show(Mathf.Min((int)typed, text.Length));
    }

    private void show(int count)
    {
        if (txt == null)
            txt = GetComponent<UnityEngine.UI.Text>();
        txt.text = Fa.faConvert(text.Substring(0, count));
    }
}
