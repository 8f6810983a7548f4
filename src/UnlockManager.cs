/*
 * Shows unlock notices in one shared MessageWindow. OpenUnlockWindow fills the item sprite and
 * labels, then restarts the window if it is already open. CheckUnlockItem runs only in Normal
 * world mode. It picks a localized title and text by stage number, opens the window with a fixed
 * sprite name, sets some StageSelectManager statics and saves. UnlockCat and UnlockAchieve reuse
 * the same window with their own messages. UnlockCat also shows the stroke button and moves the OK
 * button.
 */
using UnityEngine;

public class UnlockManager : MonoBehaviour {
    
	/// <summary>
	/// This is a scratch vector reused for transform edits.
	/// </summary>
	Vector3 vecTemp = Vector3.zero;

	public MessageWindow unlockWindow;

	public UISprite unlockTitleSprite;

	public UISprite unlockItemSprite;
	public UILabel unlockItemName;
	public UILabel unlockPowerText;

    public GameObject okButton;
    public GameObject strokeButton;

	// Use this for initialization
	void Awake()
	{

	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// The Japanese messages in CheckUnlockItem pass 0 as maxLine and the English ones pass 2.
	/// </summary>
	public void OpenUnlockWindow(string unlockItemSpriteName, string unlockItemItemName, string unlockPowerText, int maxLine)
	{
	    //アイテム画像はある分だけ変更
        if (unlockItemSpriteName != string.Empty)
        {
            unlockItemSprite.spriteName = unlockItemSpriteName;
        }
        
		unlockItemName.text = unlockItemItemName;
		this.unlockPowerText.text = unlockPowerText;
		this.unlockPowerText.maxLineCount = maxLine;
		// The wrap width is reset to 395 on every open, so all messages wrap the same way.
		this.unlockPowerText.width = 395;

		//1度以上開いているかもしれない場合はsetActive(false)
		if (unlockWindow.openFlag)
		{
			unlockWindow.gameObject.SetActive(false);
		}
		//ウィンドウオープン(SetActive(true))
		unlockWindow.Open();
	}

	void ChangeUnlockItemSpriteAtlas(int catNo)
	{
		// Only z changes. The sprite is pushed to -500 and x and y are kept.
		vecTemp = unlockItemSprite.transform.localPosition;
		vecTemp.z = -500;
		unlockItemSprite.transform.localPosition = vecTemp;
	}

	//アイテム解放の確認
	public void CheckUnlockItem()
	{
		//チュートリアル中（ゲーム開始前）はアイテム解放をしない
		if (WorldManager.worldMode != WorldManager.Mode.Normal)
		{
			return;
		}

		//ステージの番号を取得する
		int stageNumber = WorldManager.GetStageNumber();
		string messageText = string.Empty;
		string messageTitle = string.Empty;
        int maxLine = 0;

		// Stages without a case return without opening a window or saving.
		switch (stageNumber)
		{
			case 2:
				//日本語言語取得
				if (MainManager.instance.GetLanguageIsJapanese())
				{
					messageTitle = "クロンダイク";
					messageText = "新しいゲームが解放されました。";
				}
				else
				{
					messageTitle = "Klondike";
					messageText = "A new game has been released";
                    maxLine = 2;
				}
                OpenUnlockWindow("klondike", messageTitle, messageText, maxLine);
                // This is set only for stage 2, before the save.
                StageSelectManager.KlondikeFingerActive = true;
                SaveData.instance.Save();
				break;

			case 3:
				//日本語言語取得
				if (MainManager.instance.GetLanguageIsJapanese())
				{
					messageTitle = "フラワー";
					messageText = "好きな場所のカードを一つ取得できます。";
				}
				else
				{
					messageTitle = "Flower";
					messageText = "You can one get a favorite location of card";
                    maxLine = 2;
				}
                OpenUnlockWindow("item_2", messageTitle, messageText, maxLine);
                SaveData.instance.Save();
				break;

			case 5:
				//日本語言語取得
				if (MainManager.instance.GetLanguageIsJapanese())
				{
					messageTitle = "透視";
					messageText = "次のカードを見れるようにします。";
				}
				else
				{
					messageTitle = "X-ray";
					messageText = "You want to watch the next card";
                    maxLine = 2;
                }
				// Stage 5 sets the default item index to 1 and stage 10 sets it to 0, each before
				// saving.
				StageSelectManager.ItemDefaultUseNo = 1;
                OpenUnlockWindow("skill_1", messageTitle, messageText, maxLine);
                SaveData.instance.Save();
				break;

			case 6:
				//日本語言語取得
				if (MainManager.instance.GetLanguageIsJapanese())
				{
					messageTitle = "ボーナスジョーカー";
					messageText = "ジョーカーを1枚増やします。";
				}
				else
				{
					messageTitle = "BonusJoker";
					messageText = "It will increase one Joker";
                    maxLine = 2;
                }
                OpenUnlockWindow("item_1", messageTitle, messageText, maxLine);
                SaveData.instance.Save();
				break;

			case 9:
				//日本語言語取得
				if (MainManager.instance.GetLanguageIsJapanese())
				{
					messageTitle = "シャッフル";
					messageText = "場のカードをシャッフルします。";
				}
				else
				{
					messageTitle = "Shuffle";
					messageText = "You will shuffle the field of card";
                    maxLine = 2;
                }
                OpenUnlockWindow("item_3", messageTitle, messageText, maxLine);
                SaveData.instance.Save();
				break;

			case 10:
				//日本語言語取得
				if (MainManager.instance.GetLanguageIsJapanese())
				{
					messageTitle = "オールオープン";
					messageText = "すべてのカードが表の状態でスタート";
				}
				else
				{
					messageTitle = "AllOpen";
					messageText = "Start all of the cards in the state of table";
                    maxLine = 2;
                }
				StageSelectManager.ItemDefaultUseNo = 0;
                OpenUnlockWindow("skill_2", messageTitle, messageText, maxLine);
                SaveData.instance.Save();
				break;

			default:
				return;
		}
	}

    public void CheckUnlockCat()
    {
        //チュートリアル中（ゲーム開始前）はアイテム解放をしない
        if (WorldManager.worldMode != WorldManager.Mode.Normal)
        {
            return;
        }

        //ステージの番号を取得する
        int stageNumber = WorldManager.GetStageNumber();

        Mst_Cat cat = null;

        if (cat != null)
        {
            Tbl_User_Item data = SaveData.instance.oRMAccess.GetDataItemOne(
                ORMAccess.CategoryType.Cat, cat.image_id, 0);

            if (data != null)
            {
                UnlockCat(cat.image_id);
            }
        }
    }

	//新しく犬の解放
	public void UnlockCat(int catNo)
	{
		//ストロークボタンを出す
		strokeButton.SetActive(true);
		// The OK button moves 100 units left of wherever it currently sits.
		okButton.transform.localPosition += Vector3.left * 100.0f;

		string messageText = string.Empty;
		string messageTitle = string.Empty;

		//日本語言語取得
		if (MainManager.instance.GetLanguageIsJapanese())
		{
			messageTitle = "新種類解放！";
			messageText = "新しいわんこを\nなでなでしよう！";
		}
		else
		{
			messageTitle = "Get new Dog!";
			messageText = "Let's pat a new dog!";
		}

		ChangeUnlockItemSpriteAtlas(catNo);

		// The empty sprite name keeps the current item sprite and only the depth change above is
		// applied.
		OpenUnlockWindow(string.Empty, messageTitle, messageText, 2);

	}

	//アチーブメント
	public void UnlockAchieve(BuyDiamondWindow.Category category, int itemId,int itemNum)
	{
		string messageText = string.Empty;
		string messageTitle = string.Empty;

		// The name returned by BuyDiamondWindow.SetSpriteName goes back through OpenUnlockWindow,
		// which applies it again if it is not empty.
		string spriteName = BuyDiamondWindow.SetSpriteName(unlockItemSprite, category, itemId);

        // The title sprite is optional. When it is assigned, its name follows the language.
        if (unlockTitleSprite != null)
        {
            unlockTitleSprite.spriteName = MainManager.instance.GetLanguageIsJapanese() ? "tx_achieve_jp" : "tx_achieve";
        }

		//日本語言語取得
		if (MainManager.instance.GetLanguageIsJapanese())
		{
			messageTitle = "達成！";
			messageText = "報酬を受け取ろう！";
		}
		else
		{
			messageTitle = "Clear!";
			messageText = "Get the item!";
		}

		// Achievement text is limited to one line.
		OpenUnlockWindow(spriteName, messageTitle, messageText, 1);
	}

	//無条件発火
	private void GoCage()
	{
		// This loads the "Cage" scene through SceneManager2.
		SceneManager2.instance.Load("Cage");
	}
}
