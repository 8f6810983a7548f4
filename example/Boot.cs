using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The components the first scene holds, as Boot.Build made them.
/// </summary>
public class BootScene
{
	public StartManager startManager;
	public SceneManager2 sceneManager;
	public SaveData saveData;
	public MainManager mainManager;
	public GameObject loading;
	public UIPanel fade;
	public GameObject displayFilter;
	public MessageWindow informationDialog;
	public TouchMessage positiveButton;
	public TouchMessage negativeButton;
}

/// <summary>
/// Builds the objects the first scene would hold, the way the engine loads a scene: each object
/// inactive, its components added and their fields set, then the whole scene made active, so every
/// Awake finds its fields. Call Host.Reset() before a second Build in the same process.
/// </summary>
public static class Boot
{
	public const float FadeTime = 0.5f;

	static readonly string[] bgmNames = { "bgm_map", "bgm_game", "bgm_revolution" };

	public static BootScene Build()
	{
		BootScene s = new BootScene();

		// The scene manager's object is the root the boot objects live under; it marks itself
		// DontDestroyOnLoad, so all of them outlive the first scene.
		GameObject root = Inactive("SceneManager", null);
		s.loading = Make("Loading", root);
		s.fade = Make("Fade", root).AddComponent<UIPanel>();
		s.sceneManager = root.AddComponent<SceneManager2>();
		s.sceneManager.loading = s.loading;
		s.sceneManager.fadeSprite = s.fade;
		s.sceneManager.fadeTime = FadeTime;

		// Local database and progress.
		s.saveData = SaveObject(root);

		// Sound, dialogs and filters.
		GameObject main = Make("MainManager", root);
		s.mainManager = main.AddComponent<MainManager>();
		SetField(s.saveData, "mainManager", s.mainManager);
		GameObject bgm = Make("BGM", main);
		foreach (string n in bgmNames) s.mainManager.bgmList.Add(Audio(bgm, n, true));
		GameObject se = Make("SE", main);
		for (int i = 0; i < (int)MainManager.SoundType.Max; i++)
			s.mainManager.soundList.Add(Audio(se, "se_" + ((MainManager.SoundType)i).ToString().ToLower(), false));

		BuildInformationDialog(s, main);

		s.displayFilter = Inactive("DisplayFilter", main);
		SetField(s.mainManager, "displayFillter", s.displayFilter);
		s.mainManager.referrerInterstitial = Inactive("ReferrerInterstitial", main).AddComponent<Cross.Android.Ad.AdController>();
		SetField(s.mainManager, "specialAd", Make("SpecialAd", main).AddComponent<Cross.Android.Ad.AdController>());

		// The first scene's own object: it asks for the title.
		GameObject start = Inactive("StartManager", null);
		s.startManager = start.AddComponent<StartManager>();

		root.SetActive(true);
		start.SetActive(true);
		return s;
	}

	// The dialog the server's information (incentive) messages show in: title, message and two
	// buttons whose taps reach MainManager and close the dialog, as NGUI's OnClick does.
	static void BuildInformationDialog(BootScene s, GameObject main)
	{
		GameObject dialog = Inactive("InformationDialog", main);
		GameObject window = Make("Window", dialog);
		s.informationDialog = dialog.AddComponent<MessageWindow>();
		s.informationDialog.window = window;
		s.informationDialog.label = Make("Message", window).AddComponent<UILabel>();
		s.mainManager.informationDialog = s.informationDialog;
		s.mainManager.informationDialogTitle = Make("Title", window).AddComponent<UILabel>();

		GameObject positive = Make("PositiveButton", window);
		positive.transform.localPosition = new Vector3(-120f, -150f, 0f);
		s.positiveButton = Button(positive, main, "InformationDialogPositive", dialog);
		s.mainManager.positiveMessage = s.positiveButton;
		s.mainManager.positiveMessageVerCheck = Button(positive, main, "InformationDialogPositive", dialog);
		s.mainManager.informationDialogPositiveObject = positive;
		s.mainManager.informationDialogPositiveLabel = Make("Label", positive).AddComponent<UILabel>();

		GameObject negative = Make("NegativeButton", window);
		negative.transform.localPosition = new Vector3(120f, -150f, 0f);
		s.negativeButton = Button(negative, main, "InformationDialogNegative", dialog);
		s.mainManager.informationDialogNegativeObject = negative;
		s.mainManager.informationDialogNegativeLabel = Make("Label", negative).AddComponent<UILabel>();
	}

	static TouchMessage Button(GameObject button, GameObject target, string method, GameObject dialog)
	{
		TouchMessage t = button.AddComponent<TouchMessage>();
		t.sendObjects = new List<CountDown.SendObject> {
			new CountDown.SendObject { sendObject = target, methodName = method },
			new CountDown.SendObject { sendObject = dialog, methodName = "Close" },
		};
		return t;
	}

	static AudioSource Audio(GameObject parent, string clipName, bool loop)
	{
		AudioSource a = Make(clipName, parent).AddComponent<AudioSource>();
		a.clip = AudioClip.Create(clipName, 44100 * (loop ? 60 : 1), 2, 44100, false);
		a.loop = loop;
		a.playOnAwake = false;
		return a;
	}

	/// <summary>
	/// The local database and progress object under the parent, its database parts set before its
	/// Awake; a scene reload builds it again the same way.
	/// </summary>
	public static SaveData SaveObject(GameObject parent)
	{
		GameObject save = Inactive("SaveData", parent);
		SaveData s = save.AddComponent<SaveData>();
		s.oRMAccess = save.AddComponent<ORMAccess>();
		s.oRMAccessMst = save.AddComponent<ORMAccessMst>();
		s.oRMAccessDeviceId = save.AddComponent<ORMAccessDeviceId>();
		save.SetActive(true);
		return s;
	}

	// A child that is active itself; it wakes when the inactive root above it is activated.
	static GameObject Make(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}

	static GameObject Inactive(string name, GameObject parent)
	{
		GameObject g = Make(name, parent);
		g.SetActive(false);
		return g;
	}

	// A private [SerializeField] field, as the scene file would fill it in.
	static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
