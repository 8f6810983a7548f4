/*
 * Drives two screens: a settings screen that shows and changes sound, notification, name-display
 * and language options and hides or packs its rows on first init, and a purchase button that fills
 * a shared BuyDiamondWindow from a static item table and grants the item on success. Setting reads
 * and writes SaveData and PlayerPrefs, and Update redraws its check sprites every frame from saved
 * state. BuyDiamondButton.OpenBuyWindow must run before the window's success callbacks, because it
 * registers BuySccessItem as the first of them. The item table is indexed by ItemType, so its
 * entries must stay in enum order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZDatabase;

public class Setting : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key for the name display flag, which is stored as 1 or 0.
	/// </summary>
	private const string SettingNameDispKey = "SettingNameDispKey";

	public UISprite settingLogo;
	public bool settingLogoFade;
	public MessageWindow window;
	public GameObject Filter;
	
	public UISprite lifeNotificationLabel;
	public UISprite babyNotificationLabel; //<!-- 猫の進化通知の表示
	public UISprite pushNotificationLabel;
	public UISprite seLabel;
	public UISprite languageLabel;
	public UISprite buttonLanguageLabel;
	
	public UISprite nameInputLabel;
	public UILabel nameInputButtonLabel;
	public UISprite helpLabel;
	public UISprite catNameLabel;
	
	public NameInputWindow nameInputWindow;

	public UILabel deviceChangeCodeTitleLabel;
	public UILabel deviceChangeCodeDesLabel;

	/// <summary>
	/// Set by the first InitSetting call, so the row layout runs only once even though a language
	/// change calls InitSetting again.
	/// </summary>
	bool create = false;

	/// <summary>
	/// One row on the settings screen: col is its GameObject, the flags decide whether it is
	/// hidden, and distance holds its offset from the previous row, filled in by InitSetting.
	/// </summary>
	[System.Serializable]
	public class Contents
	{
		public GameObject col;
		public bool catOnly;
		public bool androidOnly;
		public bool delete;
		public Vector3 distance;

	}
	public List<Contents> contentsList = new List<Contents>();

	public UISprite SoundCheckSprite;
	public UISprite SoundOffCheckSprite;

	public UISprite SECheckSprite;
	public UISprite SEOffCheckSprite;

	public UISprite lifeNotificationCheckSprite;
	public UISprite lifeNotificationOffCheckSprite;

	public UISprite nameDispCheckSprite;

	public UISprite LanguageJpCheckSprite;
	public UISprite LanguageEnCheckSprite;

	public UISprite ButtonLanguageJpCheckSprite;
	public UISprite ButtonLanguageEnCheckSprite;

	[SerializeField] UILabel desLabel;
	[SerializeField] UILabel contactIDLabel;

	/// <summary>
	/// Label text and row layout are set first, then the two language check marks.
	/// </summary>
	void Start()
	{
		InitSetting();
		InitLanguage();
		InitButtonLanguage();
	}
	
	/// <summary>
	/// Text is refreshed on every call, while row hiding and packing happen only on the first call.
	/// </summary>
	void InitSetting()
	{
		if(lifeNotificationLabel != null)
		{
			lifeNotificationLabel.MakePixelPerfect();
		}
		if(babyNotificationLabel != null)
		{
			babyNotificationLabel.MakePixelPerfect();
		}
		if(pushNotificationLabel != null)
		{
			pushNotificationLabel.MakePixelPerfect();
		}
		
		if(MainManager.instance.GetLanguageIsJapanese(true))
		{
			nameInputButtonLabel.text = "確認・変更";
		}
		else
		{
			nameInputButtonLabel.text = "Change";
		}

		InitChangeDeviceCodeText();

		// A second layout pass would measure distances from rows that have already moved, so it
		// returns early here.
		if(create)
		{
			return;
		}
		create = true;
			
		// Always false here, so the androidOnly flag never hides a row.
		bool notAndroid = false;
		
		bool contentsDelete = false;
		// The packing pass below runs if any row is flagged delete, even when catFlag is set.
		for(int i = 0, max = contentsList.Count; i < max; ++i)
		{
			if(contentsList[i] == null)
			{
				continue;
			}
			
			if(contentsList[i].delete)
			{
				contentsDelete = true;
			}
		}
		
		//ガチャネコ非取得で、設定項目表示がApple製ではないAndroidで
		//コンテンツ削除フラグがない場合は通常通り表示
		//それ以外はガチャネコ取得ありやApple製、Android組み込みに応じて差し替えする
		if(!MainManager.instance.catFlag || notAndroid || contentsDelete)
		{
			//表示位置の差を保存
			for(int i = contentsList.Count-1; i > 0; --i)
			{
				// Walks backwards down to index 1 and stores each row's offset from its original
				// predecessor before anything moves. Rows at y 0, -60 and -120 all get a distance
				// of -60, and index 0 keeps none.
				if(contentsList[i] == null)
				{
					continue;
				}
				
				// A row whose predecessor is null keeps the distance it already had.
				if(contentsList[i-1] != null)
				{
					contentsList[i].distance = contentsList[i].col.transform.localPosition - contentsList[i-1].col.transform.localPosition;
				}
			}
			
			// n is the index of the last visible row, and checkFirst marks that none has been
			// placed yet.
			int n = 0;
			bool checkFirst = true;
			
			for(int i = 0, max = contentsList.Count; i < max; ++i)
			{
				if(contentsList[i] == null)
				{
					continue;
				}

				// An entry is hidden if it is cat-only without catFlag, Android-only while notAndroid
				// is set, or marked delete. Hidden entries do not move n, so the next visible entry
				// closes the gap.
				if((contentsList[i].catOnly && !MainManager.instance.catFlag) || 
				   (contentsList[i].androidOnly && notAndroid != false) || 
				   contentsList[i].delete)
				{
					contentsList[i].col.SetActive(false);
				}
				else
				{
					// n is still 0 at this point, so the first visible row takes row 0's position.
					// If row 0 is hidden, row 1 moves up into its place.
					if(checkFirst)
					{
						checkFirst = false;
						//最初はそのまま
						contentsList[i].col.transform.localPosition = contentsList[n].col.transform.localPosition;
					}
					else if(i != n)
					{
						// Each later visible row sits at the last visible row's position plus its
						// own stored offset. With rows at 0, -60 and -120 and row 1 hidden, row 2
						// moves to 0 + (-60) = -60.
						if(contentsList[n] != null)
						{
							//前作成項目と作成項目の差分を足して、作成項目に反映
							contentsList[i].col.transform.localPosition = contentsList[n].col.transform.localPosition + contentsList[i].distance;
						}
					}
					n = i;
				}
			}
		}
	}

	/// <summary>
	/// Redrawn every frame, so changes made elsewhere also appear on this screen.
	/// </summary>
	void Update()
	{
		MuteButtonSpriteUpdate();
		MuteSEButtonSpriteUpdate();
		LifeNotificationSpriteUpdate();
		NameDispSpriteUpdate();
		UpdateContactID();
	}

	/// <summary>
	/// Any string other than "true" unmutes. The sprites are updated, then BGM is started or
	/// stopped to match.
	/// </summary>
	void ToggleMute(string flag)
	{
		SaveData.instance.data.muteFlag = (flag == "true");
		MuteButtonSpriteUpdate();
		if(SaveData.instance.data.muteFlag == false)
		{
			MainManager.instance.bgm.Play();
		}
		else
		{
			MainManager.instance.bgm.Stop();
		}
	}

	void MuteButtonSpriteUpdate()
	{
		// While the logo fade is on, the sprites are left as they are.
		if(settingLogoFade)
		{
			return;
		}
		
		// Muted shows the on button as bt_on_2 and the off button as bt_off_1. Unmuted swaps both.
		if(SaveData.instance.data.muteFlag)
		{
			SoundCheckSprite.spriteName = "bt_on_2";
			SoundOffCheckSprite.spriteName = "bt_off_1";
		}
		else
		{
			SoundCheckSprite.spriteName = "bt_on_1";
			SoundOffCheckSprite.spriteName = "bt_off_2";
		}
	}

	void ToggleMuteSE(string flag)
	{
		// StopSound leaves sounds alone while muted, so they are stopped before the flag is set.
		if(flag == "true")
		{
			MainManager.instance.StopSoundAll();
		}
		SaveData.instance.data.muteSEFlag = (flag == "true");
		MuteSEButtonSpriteUpdate();
	}

	void MuteSEButtonSpriteUpdate()
	{
		if(settingLogoFade)
		{
			return;
		}
		
		if(SaveData.instance.data.muteSEFlag)
		{
			SECheckSprite.spriteName = "bt_on_2";
			SEOffCheckSprite.spriteName = "bt_off_1";
		}
		else
		{
			SECheckSprite.spriteName = "bt_on_1";
			SEOffCheckSprite.spriteName = "bt_off_2";
		}
	}

	/// <summary>
	/// Only the flag and sprites change here; no notification is scheduled or cancelled.
	/// </summary>
	void ToggleNotification(string flag)
	{
		SaveData.instance.data.notificationFlag = (flag == "true");
		LifeNotificationSpriteUpdate();
	}

	void LifeNotificationSpriteUpdate()
	{
		if(settingLogoFade)
		{
			return;
		}
		
		if(SaveData.instance.data.notificationFlag)
		{
			lifeNotificationCheckSprite.spriteName = "bt_on_2";
			lifeNotificationOffCheckSprite.spriteName = "bt_off_1";
		}
		else
		{
			lifeNotificationCheckSprite.spriteName = "bt_on_1";
			lifeNotificationOffCheckSprite.spriteName = "bt_off_2";
		}
	}

	// 猫に名前を表示するか、設定からテキストを表示しないかにする選択フラグ
	public static bool SettingNameDispFlag 
	{
		set
		{
			PlayerPrefs.SetInt(SettingNameDispKey, value ? 1 : 0);
		}
		
		// Defaults to 1 when the key is missing, so names show until the player turns them off.
		get
		{
			return PlayerPrefs.GetInt(SettingNameDispKey, 1) == 1;
		}
	}

	/// <summary>
	/// Flips the stored PlayerPrefs value instead of a field, so every reader of
	/// SettingNameDispFlag sees the change at once.
	/// </summary>
	void ToggleNameDisp()
	{
		SettingNameDispFlag = !SettingNameDispFlag;

		NameDispSpriteUpdate();
	}

	void NameDispSpriteUpdate()
	{
		if(settingLogoFade)
		{
			return;
		}
		if(nameDispCheckSprite == null)
		{
			return;
		}

		// The check sprite is visible exactly when names are shown.
		nameDispCheckSprite.gameObject.SetActive(SettingNameDispFlag);
	}

	void InitLanguage()
	{
		LanguageSpriteUpdate();
	}

	/// <summary>
	/// Returns early if already Japanese. Otherwise it saves the choice, retranslates all sprites,
	/// reruns InitSetting to refresh label text (its layout part is skipped by then) and moves the
	/// check mark.
	/// </summary>
	void SetJpLanguage()
	{
		if(MainManager.instance.GetLanguageIsJapanese())
		{
			return;
		}
		
		PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageJapanese);
		
		MainManager.instance.AllSpriteTranslationJapanese();
		InitSetting();
		LanguageSpriteUpdate();
	}

	void SetEnLanguage()
	{
		if(!MainManager.instance.GetLanguageIsJapanese())
		{
			return;
		}
		
		PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageEnglish);
		
		
		MainManager.instance.AllSpriteTranslationEnglish();
		InitSetting();
		LanguageSpriteUpdate();
	}

	void LanguageSpriteUpdate()
	{
		if(settingLogoFade)
		{
			return;
		}
		
		if(MainManager.instance.GetLanguageIsJapanese())
		{
			// activeSelf is checked first, so SetActive is called only when the state actually
			// changes.
			if(!LanguageJpCheckSprite.gameObject.activeSelf)
			{
				LanguageJpCheckSprite.gameObject.SetActive(true);
			}
			if(LanguageEnCheckSprite.gameObject.activeSelf)
			{
				LanguageEnCheckSprite.gameObject.SetActive(false);
			}
		}
		else
		{
			if(LanguageJpCheckSprite.gameObject.activeSelf)
			{
				LanguageJpCheckSprite.gameObject.SetActive(false);
			}
			if(!LanguageEnCheckSprite.gameObject.activeSelf)
			{
				LanguageEnCheckSprite.gameObject.SetActive(true);
			}
		}
		
	}

	void InitButtonLanguage()
	{
		ButtonLanguageSpriteUpdate();
	}

	/// <summary>
	/// The button language is a separate setting with its own key, read with
	/// GetLanguageIsJapanese(true), so it can differ from the main language.
	/// </summary>
	void SetJpButtonLanguage()
	{
		if(MainManager.instance.GetLanguageIsJapanese(true))
		{
			return;
		}
		
		PlayerPrefs.SetInt(MainManager.settingButtonLanguageKey, MainManager.languageJapanese);
		MainManager.instance.AllSpriteTranslationJapanese(true);
		InitSetting();
		ButtonLanguageSpriteUpdate();
	}

	void SetEnButtonLanguage()
	{
		if(!MainManager.instance.GetLanguageIsJapanese(true))
		{
			return ;
		}
		
		PlayerPrefs.SetInt(MainManager.settingButtonLanguageKey, MainManager.languageEnglish);
		MainManager.instance.AllSpriteTranslationEnglish(true);
		InitSetting();
		ButtonLanguageSpriteUpdate();
	}

	void ButtonLanguageSpriteUpdate()
	{
		if(settingLogoFade)
		{
			return;
		}
		
		if(MainManager.instance.GetLanguageIsJapanese(true))
		{
			if(!ButtonLanguageJpCheckSprite.gameObject.activeSelf)
			{
				ButtonLanguageJpCheckSprite.gameObject.SetActive(true);
			}
			if(ButtonLanguageEnCheckSprite.gameObject.activeSelf)
			{
				ButtonLanguageEnCheckSprite.gameObject.SetActive(false);
			}
		}
		else
		{
			if(ButtonLanguageJpCheckSprite.gameObject.activeSelf)
			{
				ButtonLanguageJpCheckSprite.gameObject.SetActive(false);
			}
			if(!ButtonLanguageEnCheckSprite.gameObject.activeSelf)
			{
				ButtonLanguageEnCheckSprite.gameObject.SetActive(true);
			}
		}
	
	}

	/// <summary>
	/// Opening and closing only set the window's openFlag, and nothing happens when no window is
	/// assigned.
	/// </summary>
	void Open()
	{
		if(window != null)
		{
			window.openFlag = true;
		}
		
	}
	
	void Close()
	{
		if(window != null)
		{
			window.openFlag = false;
		}
	}

	void OpenPlivacyPolicy()
	{
		Application.OpenURL("http://gamestudio.example/policy.html");
	}

	/// <summary>
	/// Uses the main language, while nameInputButtonLabel in InitSetting follows the button
	/// language.
	/// </summary>
	void InitChangeDeviceCodeText()
	{
		//機種変更コードページの説明文を差し替え
		if(MainManager.instance.GetLanguageIsJapanese())
		{
			if(deviceChangeCodeTitleLabel != null)
			{
				deviceChangeCodeTitleLabel.text = "データ引き継ぎ";
			}
			
			if(deviceChangeCodeDesLabel != null)
			{
				deviceChangeCodeDesLabel.text = "機種変更を行う際に、ゲームデータを引き継いでプレイすることができます。";
			}
		}
		else
		{
			if(deviceChangeCodeTitleLabel != null)
			{
				deviceChangeCodeTitleLabel.text = "Game data at device change";
			}
			
			if(deviceChangeCodeDesLabel != null)
			{
				deviceChangeCodeDesLabel.text = "Game data is preserved. User can continue playing after changing device model!";
			}
		}
	}

	void OpenNameInputWindow()
	{
		nameInputWindow.Open();
	}
	
	/// <summary>
	/// An empty or missing ID clears the ID label but leaves desLabel with whatever text it last
	/// had.
	/// </summary>
	void UpdateContactID()
	{
		if(SaveData.instance != null &&
			SaveData.instance.data != null &&
			!string.IsNullOrEmpty(SaveData.instance.data.resisteredId))
		{
			contactIDLabel.text = SaveData.instance.data.resisteredId;
			desLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "・ お問い合わせID" : "・ Contact ID";
		}
		else
		{
			contactIDLabel.text = string.Empty;
		}
	}
}

/// <summary>
/// Only holds the face and gauge sprites. Its Start and Update do nothing.
/// </summary>
public class BossGauge : MonoBehaviour {
	
	public UISprite face;
	public UISprite gauge;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
/// <summary>
/// Configures the shared purchase window for one item type and applies the item when the purchase
/// succeeds.
/// </summary>
public class BuyDiamondButton : MonoBehaviour
{	
	private const string PriceJP2 = "個と交換";
	
	public ItemType itemType;
	
	/// <summary>
	/// Static and shared by every button. The index is the ItemType value (LifeUp 0, LifeLimitPlus
	/// 1, StagePlayUnlock 2, Max 3), so the order must match the enum. No entry sets currency, so
	/// each starts as Diamond, the enum's first value.
	/// </summary>
	public static readonly List<Item> itemList = new List<Item>()
	{
		new Item
		{
			titleJP = "ライフポイントx5",
			titleEN = "LifePoint x5",
			textJP = "ステージに挑戦するためのポイントです",
			textEN = "It is a point of order to challenge the stage",
			itemSpriteName = "life",
			itemAtlasName = string.Empty,
			itemPrice = 10,
			addNum = 5,
			category = BuyDiamondWindow.Category.LifeUp
		},
		new Item
		{
			titleJP = "ライフ上限+3",
			titleEN = "LifeLimit+3",
			textJP = "ライフ上限が増えます",
			textEN = "Life limit increases.",
			itemSpriteName = "add_life",
			itemAtlasName = string.Empty,
			itemPrice = 150,
			addNum = 3,
			category = BuyDiamondWindow.Category.LifeLimitPlus
		},
		new Item
		{
			titleJP = "ステージロック解除",
			titleEN = "StageUnlock",
			textJP = "ステージのロックを解除します",
			textEN = "I will unlock the stage",
			itemSpriteName = "frame_6_lock",
			itemAtlasName = string.Empty,
			itemPrice = 10,
			addNum = 1,
			category = BuyDiamondWindow.Category.StageUnlock
		},

		new Item
		{
			titleJP = "MAX",
			titleEN = "MAX",
			textJP = "ダミー",
			textEN = "ダミー",
			itemSpriteName = "diamond",
			itemAtlasName = string.Empty,
			itemPrice = 100,
			addNum = 1,
			category = BuyDiamondWindow.Category.None
		}
	};

	//購入して決定した時に呼ばれるメソッドリストを設定
	public List<CallMethod> buySccessMethodList = new List<CallMethod>();
	
	//この時に設定されて、入手手段カテゴリーを決定する。
	public BuyDiamondWindow buyDiamondWindow;

	public bool directFlag;
	/// <summary>
	/// When set, the purchase starts at once through BuyStart instead of opening the window.
	/// </summary>
	public bool immediateFlag;

	public bool faceBookFlag;
	/// <summary>
	/// Turning this off keeps clicks from opening the window, while OpenBuyWindow can still be
	/// called directly.
	/// </summary>
	public bool onClickFlag = true;

	public enum ItemType
	{
		LifeUp,
		LifeLimitPlus,
		StagePlayUnlock,
		Max,
	}

	public enum CurrencyType
	{
		Diamond,
		Coin,
	}

	[Serializable]
	public class Item
	{
		public string titleJP;
		public string titleEN;
		public string textJP;
		public string textEN;
		public string itemSpriteName;
		public string itemAtlasName;
		public CurrencyType currency;
		public int itemPrice;
		public int addNum;

		public int unlockLevel;
		public BuyDiamondWindow.Category category;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnClick()
	{
		if(onClickFlag)
			OpenBuyWindow();
	}
	
	/// <summary>
	/// The window is shared, so its callback list is cleared first to drop a previous button's
	/// callbacks. This button's BuySccessItem goes in first, followed by the non-null extra
	/// callbacks from the inspector.
	/// </summary>
	public void OpenBuyWindow()
	{
		int useItemNum = (int)itemType;
		
		//設定されているアイテム番号を渡す
		buyDiamondWindow.itemNo = useItemNum;
		
		buyDiamondWindow.buySccessMethodList.Clear();		
		buyDiamondWindow.buySccessMethodList.Add(new CallMethod(gameObject, "BuySccessItem", string.Empty));
		
		for(int i = 0, max = buySccessMethodList.Count; i < max; ++i)
		{
			if(buySccessMethodList[i] == null)
			{
				continue;
			}
			buyDiamondWindow.buySccessMethodList.Add(buySccessMethodList[i]);
		}
		
		//あとはBuyDiamondWindow.cs内で、
		//番号に応じて差し替え生成するようにしている
		buyDiamondWindow.titleJp = itemList[useItemNum].titleJP;
		// Both language texts are handed over, and the window picks one.
		buyDiamondWindow.titleEn = itemList[useItemNum].titleEN;
		buyDiamondWindow.itemSprite.spriteName = itemList[useItemNum].itemSpriteName;
		buyDiamondWindow.textJp = itemList[useItemNum].textJP;
		buyDiamondWindow.textEn = itemList[useItemNum].textEN;
		// Prices may have been changed at runtime by UpdatePrice, so they are read from the table
		// on each open.
		buyDiamondWindow.itemPrise = itemList[useItemNum].itemPrice;
		
		buyDiamondWindow.directFlag = directFlag;
		
		buyDiamondWindow.faceBookFlag= faceBookFlag;
		buyDiamondWindow.currency = itemList[useItemNum].currency;
		
		if(immediateFlag)
		{
			buyDiamondWindow.BuyStart();
		}
		else
		{
			buyDiamondWindow.Open();
		}
	}
	
	/// <summary>
	/// Saves right after granting, so the item persists.
	/// </summary>
	public void BuySccessItem()
	{
		BuySccessItem(itemType);
		
		SaveData.instance.Save();
	}
	
	/// <summary>
	/// Applies the item's category and amount through AddItem. Buying LifeUp also sets the heart
	/// purchase animation flag.
	/// </summary>
	public void BuySccessItem(ItemType itemType)
	{
		int useItemNum = (int)itemType;
		
		int num = AddItem(itemList[useItemNum].category, itemList[useItemNum].addNum);
		
		int point = 0;
		if(itemList[useItemNum].currency == CurrencyType.Coin)
		{
			point = 4;
		}
		int cat = (int)itemList[(int)GetItemType(itemType)].category;
		
		if(itemType == ItemType.LifeUp)
		{
			Heart.BuyHeartAnimeFlag = true;
		}
	}
	
	ItemType GetItemType(ItemType itemType)
	{
		return itemType;
	}
	
	/// <summary>
	/// Both cat numbers stay -1 unless at least two coupling cats exist. The balance before
	/// purchase is reported as the current diamonds plus the price.
	/// </summary>
	void BuySuccessCoupling(int itemNo)
	{
		int catNo0 = -1;
		int catNo1 = -1;
		
		if(SaveData.instance.couplingCatList != null && SaveData.instance.couplingCatList.Count >= 2)
		{
			catNo0 = SaveData.instance.couplingCatList[0].catNo;
			catNo1 = SaveData.instance.couplingCatList[1].catNo;
		}
		
		BuyDiamondWindow.SendUserItemsData((int)BuyDiamondButton.itemList[itemNo].category, 0, 0, BuyDiamondButton.itemList[itemNo].addNum, catNo0, catNo1, BuyDiamondButton.itemList[itemNo].itemPrice, SaveData.instance.data.diamondPoint+BuyDiamondButton.itemList[itemNo].itemPrice, SaveData.instance.data.diamondPoint);
	}
	
	/// <summary>
	/// LifeUp adds to the current points and returns the new total. LifeLimitPlus raises the limit
	/// and the current points by the same amount and returns the new limit. Other categories return
	/// -1.
	/// </summary>
	int AddItem(BuyDiamondWindow.Category category, int addNum)
	{
		switch(category)
		{
		case BuyDiamondWindow.Category.LifeUp:
			
			SaveData.instance.data.chancePoint += addNum;
			
			return SaveData.instance.data.chancePoint;
		case BuyDiamondWindow.Category.LifeLimitPlus:
			
			SaveData.instance.data.addChance += addNum;
			SaveData.instance.data.chancePoint += addNum;
			
			return SaveData.instance.data.addChance;
			
		case BuyDiamondWindow.Category.StageUnlock:
			
			// Uses this button's itemType field, not a parameter, to find the price to report.
			int useItemNum = (int)itemType;
			
			// 25 stages are reported for the first unlock from the starting stage; later unlocks
			// report the usual span. The reported range runs from playLockStage minus that count
			// up to the new playLockStage.
			int unlockCount = SaveData.playLockStageSpan;
			if(SaveData.instance.data.playLockStage == SaveData.playLockStageStart)
			{
				unlockCount = 25;
			}
			
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Diamond);
			
			//ステージロック解除は拡張データはロック解除した量で挑戦したステージ量で表示する。
			BuyDiamondWindow.SendUserItemsData((int)BuyDiamondButton.itemList[useItemNum].category, 0, 0, unlockCount, SaveData.instance.data.playLockStage-unlockCount, SaveData.instance.data.playLockStage, BuyDiamondButton.itemList[useItemNum].itemPrice, SaveData.instance.data.diamondPoint+BuyDiamondButton.itemList[useItemNum].itemPrice, SaveData.instance.data.diamondPoint);
			
			return -1;
		default:
			return -1;
		}
	}
	
	public static int GetItemPossession(ItemType itemType)
	{
		switch(itemType)
		{
		case ItemType.LifeLimitPlus:
			// The limit is reported as addChance plus 5. Types without a case return -1.
			return SaveData.instance.data.addChance + 5;
		case ItemType.LifeUp:
			return SaveData.instance.data.chancePoint;
		}
		return -1;
	}
	
	/// <summary>
	/// Uses the button language. Japanese joins the currency word, the price and the suffix with no
	/// spaces. English gives, for example, "10 Coin" for a price of 10 in coins.
	/// </summary>
	public static string GetPriceButtonText(ItemType itemType, CurrencyType currency)
	{
		string ja = currency == CurrencyType.Coin ? "コイン" : "ジュエル";
		string en = currency == CurrencyType.Coin ? "Coin"   : "Jewel";  
		
		if(MainManager.instance.GetLanguageIsJapanese(true))
		{
			return ja + GetPrice(itemType) + PriceJP2;
		}
		return GetPrice(itemType) + " " + en;
	}
	
	public static int GetPrice(ItemType itemType)
	{
		return itemList[(int)itemType].itemPrice;
	}
	
	public static string GetDescriptionText(ItemType itemType)
	{
		if(MainManager.instance.GetLanguageIsJapanese())
		{
			return itemList[(int)itemType].textJP;
		}
		else
		{
			return itemList[(int)itemType].textEN;
		}
	}
	
	/// <summary>
	/// Like GetDescriptionText, but with newlines removed for single-line labels.
	/// </summary>
	public static string GetDescriptionTextNonNewLine(ItemType itemType)
	{
		if(MainManager.instance.GetLanguageIsJapanese())
		{
			return itemList[(int)itemType].textJP.Replace("\n", string.Empty);
		}
		else
		{
			return itemList[(int)itemType].textEN.Replace("\n", string.Empty);
		}
	}
	
	public static int GetPriceButton(ItemType itemType)
	{
		return itemList[(int)itemType].itemPrice;
	}
	
	/// <summary>
	/// Changes the shared static entry, so every button and later window opens of this type see the
	/// new price and currency. Passing diamond as false switches the item to coins.
	/// </summary>
	public static void UpdatePrice(ItemType itemType, int price, bool diamond)
	{
		int useItemNum = (int)itemType;
		if(itemList[useItemNum] != null)
		{
			itemList[useItemNum].itemPrice = price;
			itemList[useItemNum].currency = diamond ? CurrencyType.Diamond : CurrencyType.Coin;
		}
	}
}
