using UnityEngine;

public class AdColonyManager : MonoBehaviour
{

    /// Declare your App Id, Zone ids, and dealloc() the adcAdView if necessary.
    /// Your App ID and Zone IDs are located on the AdColony Control Panel.
    /// Remember that the first Zone ID in the Zone ID array should be thir default Zone ID.
    /// Leave null if you dont want to assign it.

    public static string AppId = "YOUR_ADCOLONY_APP_ID";
    public static string ZoneId = "YOUR_ADCOLONY_ZONE_ID";

    /// <summary>
    /// ZoneId fills both slots so that the first entry, which serves as the default zone, is the
    /// same zone PlayAVideo checks and shows.
    /// </summary>
    void Start()
    {
        /// API declaration to ad for seting app and zone IDs.
        AdColony.Configure("version:1.2.1,store:google", AppId, new string[] { ZoneId, ZoneId });
    }
}
