/*
 * Shows a name-entry window that either sets the player's user name or renames one cat record.
 * Start may open it automatically on first run. Open and OpenCatName fill the input with the
 * current name, set the hint and title through InitText, then show the window. SaveUserName writes
 * the entered name to SaveData and saves it.
 */
using UnityEngine;

public class NameInputWindow : MonoBehaviour {
	private const string AlreadyNameInputFlag_SaveKey = "AlreadyNameInputFlag";

	/// <summary>
	/// The getter writes 1 to the stored flag whenever save data already holds a non-empty user
	/// name, so a saved name counts as done even if the flag was never stored. The empty setter
	/// ignores assignments.
	/// </summary>
	public static bool AlreadyNameInputFlag {
		get {
			if (SaveData.instance != null && SaveData.instance.data != null) {
				if (!string.IsNullOrEmpty (SaveData.instance.data.userName)) {
					if (PlayerPrefs.GetInt (AlreadyNameInputFlag_SaveKey, 0) == 0) {
						PlayerPrefs.SetInt (AlreadyNameInputFlag_SaveKey, 1);
					}
				}
			}

			return PlayerPrefs.GetInt (AlreadyNameInputFlag_SaveKey, 0) == 1;
		}	
		private set { }
	}

	public UIInput inputName;
	public MessageWindow window;
	private int catNo = -1;
	private int identityNo = -1;
	public UILabel titleText;
	public bool catNameFlag = false;
	public bool babyCatNameFlag = false;
	public HelpManager catHelpManager;

	public void Start () {
		if (catNameFlag) {
			nameWork = string.Empty;
			inputName.text = nameWork;
		} else {
			// Auto-open is skipped once a name exists. With catFlag set, it is also skipped
			// outside the "Cage" level, or while the help manager's HelpFlag is false.
			if (AlreadyNameInputFlag) {
				return;
			}
			if (MainManager.instance.catFlag && Application.loadedLevelName != "Cage") {
				return;
			}
			if (MainManager.instance.catFlag && catHelpManager != null && !catHelpManager.HelpFlag) {
				return;
			}
			nameWork = string.Empty;
			inputName.text = nameWork;
			if (MainManager.instance.GetLanguageIsJapanese ()) {
				inputName.defaultText = "10文字以内で入力してください";
			} else {
				inputName.defaultText = "in 10 characters or less.";
			}

			window.openFlag = true;
		}

		InitText ();
	}
	private string nameWork;
	// Update is called once per frame
	void Update () {

	}

	private void SaveUserName(){
		// An empty user name returns early and leaves the window open, but an empty cat name is
		// accepted.
		if (!catNameFlag && inputName.text == string.Empty) {
			return;
		}
		//入力した名前を保存
		window.Close ();

		if (!catNameFlag) {
			SaveData.instance.data.userName = inputName.text;
			MainManager.instance.InitUserStatus ();	

			PlayerPrefs.SetInt (AlreadyNameInputFlag_SaveKey, 1);
		} else {
			// catNo and identityNo come from OpenCatName and stay -1 if it was never called.
			SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, inputName.text);
		}
		

		SaveData.instance.Save ();
	}

	/// <summary>
	/// User names get a 10-character hint and a house or player title, chosen by catFlag. Cat names
	/// get an 8-character hint.
	/// </summary>
	private void InitText(){
		if (!catNameFlag) {
			if (MainManager.instance.GetLanguageIsJapanese ()) {
				inputName.defaultText = "10文字以内で入力してください";
			} else {
				inputName.defaultText = "in 10 characters or less.";
			}

			if (MainManager.instance.catFlag) {
				if (MainManager.instance.GetLanguageIsJapanese ()) {
					titleText.text = "お家の名前を決めましょう！";
				} else {
					titleText.text = "Please enter house name";
				}
			} else {
				if (MainManager.instance.GetLanguageIsJapanese ()) {
					titleText.text = "名前を決めましょう！";
				} else {
					titleText.text = "Please enter name";
				}
			}
		} else {
			if (MainManager.instance.GetLanguageIsJapanese ()) {
				inputName.defaultText = "8文字以内で入力してください";
			} else {
				inputName.defaultText = "in 8 characters or less.";
			}
			if (babyCatNameFlag) {
				if (MainManager.instance.GetLanguageIsJapanese ()) {
					titleText.text = "さっそく名前を決めましょう！";
				} else {
					titleText.text = "Please enter dog name";
				}
			} else {
				if (MainManager.instance.GetLanguageIsJapanese ()) {
					titleText.text = "わんこの名前を決めましょう！";
				} else {
					titleText.text = "Please enter dog name";
				}
			}
		}
	}

	public void Open(){
		nameWork = SaveData.instance.data.userName;
		inputName.text = nameWork;
		InitText ();
		window.Open ();
	}

	public void OpenCatName(string name, int catNo, int identityNo){
		this.catNo = catNo;
		this.identityNo = identityNo;
		nameWork = name;
		inputName.text = nameWork;
		InitText ();
		window.Open ();
	}

}
