using UnityEngine;

/// <summary>
/// A dialog: its own object is the whole dialog, window the panel inside it and label its message.
/// It is open while both are active, so closing it any other way (SetActive) also reads as closed.
/// </summary>
public class MessageWindow : MonoBehaviour {

	public GameObject window;
	public UILabel label;
	//終了時に入力を止めるフィルター
	public GameObject endMyFillter;

	/// <summary>
	/// Setting true opens the dialog and false closes it.
	/// </summary>
	public bool openFlag {
		get { return gameObject.activeSelf && (window == null || window.activeSelf); }
		set {
			if (value) {
				Open();
			} else {
				Close();
			}
		}
	}

	public string text {
		get { return label != null ? label.text : string.Empty; }
		set {
			if (label != null) {
				label.text = value;
			}
		}
	}

	public void Open() {
		gameObject.SetActive(true);
		if (window != null) {
			window.SetActive(true);
		}
		// A dialog opened again starts without the filter a previous decision left on.
		if (endMyFillter != null) {
			endMyFillter.SetActive(false);
		}
	}

	public void Close() {
		if (window != null) {
			window.SetActive(false);
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// True while the dialog shows on screen; TouchMove ignores touches then.
	/// </summary>
	public bool GetWindowActiveInHierarchy() {
		return window != null ? window.activeInHierarchy : gameObject.activeInHierarchy;
	}
}
