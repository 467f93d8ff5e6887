using UnityEngine;

/// <summary>
/// Opens the market's comment page for the game and remembers that the player went there.
/// </summary>
public class comment : MonoBehaviour
{
    /// <summary>
    /// The market the game is published in.
    /// </summary>
    public Market Market;
    /// <summary>
    /// The game's package name in the market.
    /// </summary>
    public string PackageName;

    public void setComment()
    {
        switch (Market)
        {
            case Market.Bazar:
                Application.OpenURL("bazaar://details?id=" + PackageName);
                break;
            case Market.Cando:
                Application.OpenURL("cando://leave-review?id=" + PackageName);
                break;
            case Market.IranApps:
                Application.OpenURL("iranapps://app/" + PackageName + "?a=comment&r=5");
                break;
            case Market.Myket:
                Application.OpenURL("myket://comment?id=" + PackageName);
                break;
            default:
                break;
        }
        PublicDataControl.PDC.setComment = true;
        PublicDataControl.PDC.Save();
    }
}
