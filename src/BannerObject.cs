/*
 * Counts started banner objects and keeps the latest one's ad controller in a static field.
 */
using UnityEngine;

public class BannerObject : MonoBehaviour {
	public static int bannerviewCount=0;
	public static Cross.Android.Ad.AdController controller;
	// Use this for initialization
	void Start () {
		bannerviewCount++;
		// Each Start overwrites the shared controller, so with several banners it points at
		// whichever started last.
		controller = this.gameObject.GetComponent<Cross.Android.Ad.AdController>();
	}
}
