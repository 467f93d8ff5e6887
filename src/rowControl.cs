using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a GridView: its texts, images and buttons.
/// </summary>
public class rowControl : MonoBehaviour
{
    public Text[] texts;
    public RawImage[] images;
    public Button[] buttons;

    /// <summary>
    /// Fills the texts in order, Persian through Fa; values beyond the row's texts are not shown.
    /// </summary>
    public void SetText(string[] Values)
    {
        for (int i = 0; i < texts.Length && i < Values.Length; i++)
        {
            texts[i].text = Fa.faConvert(Values[i]);
        }
    }

    public void SetImage(Texture[] Values)
    {
        for (int i = 0; i < images.Length && i < Values.Length; i++)
        {
            images[i].texture = Values[i];
        }
    }
}
