using UnityEngine;

/// <summary>
/// The result screen's inner window: hidden by Init, shown by Open.
/// </summary>
public class Window : MonoBehaviour {

	public void Init() {
		gameObject.SetActive(false);
	}

	// Called every frame by ResultWindow while it shows, so it only acts once.
	public void Open() {
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
	}
}
