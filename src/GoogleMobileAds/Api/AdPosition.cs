namespace GoogleMobileAds.Api
{
    // Advertisement positioning options on screen.
    public enum AdPosition
    {
        // Top of screen, horizontally centered.
        Top = 0,

        // Bottom of screen, horizontally centered.
        Bottom = 1
    }
}
