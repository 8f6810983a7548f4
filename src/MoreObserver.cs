#if UNITY_IPHONE
#endif

using UnityEngine;

public class MoreObserver : MonoBehaviour {
	private static string iOSAppKey = "YOUR_IOS_APP_KEY";
	
	private string gamefeatID = "YOUR_GAMEFEAT_ID";
	
	public GameObject touchIcon;
}
