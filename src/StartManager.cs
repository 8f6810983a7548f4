using UnityEngine;

public class StartManager : MonoBehaviour {

	private int frame = 0;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The count keeps rising after frame 2, so Load runs exactly once.
		frame++;
		
		// Title is loaded on the second frame rather than the first Update.
		if (frame == 2) {
			SceneManager2.instance.Load ("Title");
		}
	}
}
