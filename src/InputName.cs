using UnityEngine;

public class InputName : MonoBehaviour {

	public UILabel textMesh;
	public UILabel uiLabel;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//テキストメッシュと表示を合わせる
		UpdateInput();
	}

	void UpdateInput(){

		// Copies uiLabel into textMesh every frame, so textMesh always ends up showing what the
		// input label shows.
		textMesh.text = uiLabel.text;

	}
}
