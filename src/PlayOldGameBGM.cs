using UnityEngine;

public class PlayOldGameBGM : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Switches to the in-game track as soon as this object starts, whatever music was playing
		// before.
		MainManager.instance.SetBGM( MainManager.BgmType.BgmGame );
	}
}
