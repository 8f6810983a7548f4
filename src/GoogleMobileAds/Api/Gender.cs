namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender specifications for targeting ad requests in mediation.
    /// </summary>
    public enum Gender : int
    {
        // Unknown gender (ads load without targeting any particular demographic).
        Unknown = 0,

        // Male.
        Male = 1,

        // Female.
        Female = 2
    }
}
