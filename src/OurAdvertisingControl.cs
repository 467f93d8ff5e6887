/// <summary>
/// Our own control over the banner advert.
/// </summary>
public static class OurAdvertisingControl
{
    /// <summary>
    /// Shows the banner again at the positions set on the scene's AdadShow. Does nothing when the
    /// scene has no AdadShow.
    /// </summary>
    public static void ShowAgain()
    {
        if (AdadShow.Instance != null)
            AdadShow.CreateBannerView();
    }
}
