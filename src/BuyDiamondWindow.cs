/*
 * A popup that asks the player to spend jewels on an item and reports the outcome. Unity calls
 * Start once, which fills the labels in the current language and records where the yes button
 * sits. Open repeats the labelling and shows or hides the social buttons. A click goes to BuyStart
 * or BuyStartDirectDiamond, chosen by directFlag. Both paths subtract itemPrise from the saved
 * jewel balance when it covers the price and then fire the success and close callbacks; otherwise
 * they replay the coin or plus button's TouchMessage targets, and the direct path can start
 * billing instead. Static helpers set item icons, post an item-history record, and add granted
 * items to the save data.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class BuyDiamondWindow : MonoBehaviour
{
	//アイテムのカテゴリ
	public enum Category
    {
        /// <summary>
        /// GetItem and SetSpriteName switch on these values; None and AdFree match no case in
        /// either, so SetSpriteName sets an empty sprite name and GetItem only saves.
        /// </summary>
        None = -1,
        AdFree = 0,
        Coin = 1,
        LifeUp = 5,
        LifeLimitPlus = 13,
        Diamond = 21,
        StageUnlock = 31
    }

    public enum ItemId
    {
        Buy = 0,
		Use = 1,
		Get = 2,
		Roulette = 3,
		BuyCoin = 4
    }

    public const string cashNameJp = "ジュエル";
    public const string cashNameEn = "Jewel";
    public const string CoinNameJp = "コイン";
    public const string CoinNameEn = "Coin";
    public const string hammmerNameJp = "ハンマー";
    public const string hammmerNameEn = "Hammer";

    [HideInInspector]
    const string text2Jp = "ジュエルと交換しますか？";
    [HideInInspector]
    const string text2En = "Do you want to use this?";

    public	UILabel		title;
    [HideInInspector]
    public	string		titleJp;
    [HideInInspector]
    public	string		titleEn;
    public	UISprite		itemSprite;
    public int itemNo = -1;
    public	UILabel		text;
    [HideInInspector]
    public	string		textJp;
    [HideInInspector]
    public	string		textEn;
    public UILabel text2;
    public	UILabel		diamondText;

    /// <summary>
    /// Price in jewels, compared against the saved diamondPoint and shown as "x" plus the number,
    /// so 30 displays "x30".
    /// </summary>
    [HideInInspector]
    public	int			itemPrise;
    [HideInInspector]
    public	BuyDiamondButton.CurrencyType	currency;
	public GameObject plusButton;
	public GameObject coinButton;
    public	List<CallMethod>		buySccessMethodList;
    public	List<CallMethod>		buyCloseMethodList;
    public	MessageWindow		window;

    [HideInInspector]
    public	bool	directFlag;

	[HideInInspector]
	public	bool	faceBookFlag;
	public GameObject faceBookButton;
	public GameObject lineButton;
	public GameObject yesButton;
	/// <summary>
	/// Captured once; Vector3.zero means not yet captured, so a button whose real local position is
	/// the origin is read again on every call.
	/// </summary>
	private Vector3 yesButtonPosDefault;
	private Vector3 pos;
	public UILabel facebookButtonLabel;

	// Use this for initialization
	void Start ()
	{
		InitBuy();
	}

	/// <summary>
	/// The label is refreshed every frame so it follows whatever MainManager reports.
	/// </summary>
	void Update()
	{
		UpdateFacebookButtonLabel();
	}
	
	void OnClick()
	{
	
		// BuyStart checks directFlag again, so calling BuyStart from elsewhere routes the same way
		// as a click.
		if(directFlag)
		{
			BuyStartDirectDiamond();
			
		}
		else
		{
			BuyStart();
		}
	}

	void InitBuy()
	{

		if(MainManager.instance.GetLanguageIsJapanese())
		{
			if(title!=null) title.text = titleJp;
			if(text!=null) text.text = textJp;
			if(text2!=null) text2.text = text2Jp;
				
		}
		else
		{
			if(title!=null) title.text = titleEn;
			if(text!=null) text.text = textEn;
			if(text2!=null) text2.text = text2En;
		}
			diamondText.text = "x" + itemPrise.ToString();
		
		// Newlines are stripped only here; Open later reassigns textJp or textEn without this
		// step.
		if(text!=null) text.text = text.text.Replace("\n", string.Empty);

		// Runs after the labels are set, so the position is recorded before Open can move the
		// button.
		SetyesButtonPosDefault();
	}

	private void SetyesButtonPosDefault()
	{
		if(yesButton!=null && yesButtonPosDefault==Vector3.zero)
		{
			yesButtonPosDefault = yesButton.transform.localPosition;
		}
	}
	
	public void Open()
	{
		// The MessageWindow's openFlag is what shows or hides the panel.
		window.openFlag = true;
	
		if(MainManager.instance.GetLanguageIsJapanese())
		{
			if(title!=null)  title.text = titleJp;
			if(text!=null) text.text = textJp;
			if(text2!=null) text2.text = text2Jp;
				
		}
		else
		{
			if(title!=null)  title.text = titleEn;
			if(text!=null) text.text = textEn;
			if(text2!=null) text2.text = text2En;
		}
		// Refreshed on each Open in case itemPrise changed after Start.
		diamondText.text = "x" + itemPrise.ToString();

		if(faceBookButton!=null && yesButton!=null)
		{
			if(faceBookFlag==true)
			{
				faceBookButton.SetActive(true);
				// Calling this before reading the default covers an Open that runs before Start
				// has captured it.
				SetyesButtonPosDefault();
				yesButton.transform.localPosition = yesButtonPosDefault;
			}
			else
			{
				// With the social buttons hidden, yes is centred horizontally and keeps its
				// height, so a default of (120, -80, 0) becomes (0, -80, 0).
				faceBookButton.SetActive(false);
				if(lineButton!=null) lineButton.SetActive(false);
				
				SetyesButtonPosDefault();
				
				pos = yesButtonPosDefault;
				pos.x = 0;
				yesButton.transform.localPosition = pos;
			}
		}
	}
	
	private void UpdateFacebookButtonLabel()
	{
		if(facebookButtonLabel!=null)
		{
			facebookButtonLabel.text = MainManager.instance.GetFacebookButtonLabel();
		}
	}

	public void Close()
	{
		window.openFlag = false;
	}

	public void BuyStart()
	{
	
		if(directFlag)
		{
			BuyStartDirectDiamond();
			return;
		}
		
		Debug.Log("OnClickBuy");

		//単純な消費アイテムの場合
		if(currency == BuyDiamondButton.CurrencyType.Diamond && SaveData.instance.data.diamondPoint>=itemPrise)
		{
			if(currency == BuyDiamondButton.CurrencyType.Diamond)
			{
				SaveData.instance.data.diamondPoint-=itemPrise;

			}
			
			// Success callbacks run after the deduction and before the close callbacks.
			for(int i=0; i<buySccessMethodList.Count; i++)
			{	
				buySccessMethodList[i].Send();
			}

			for(int i=0; i<buyCloseMethodList.Count; i++)
			{	
				buyCloseMethodList[i].Send();
			}


			window.openFlag = false;
			MainManager.instance.PlaySound(MainManager.SoundType.BuyItem);

	
		}
		else
		{
			// Coin purchases go to coinButton; a jewel shortfall goes to plusButton. Each
			// TouchMessage target is replayed with its method name and string parameter, null
			// targets are skipped, and DontRequireReceiver ignores objects without that method.
			GameObject parent =(currency!=BuyDiamondButton.CurrencyType.Diamond)?coinButton:plusButton;

			if(parent!=null)
			{
				TouchMessage tm = parent.GetComponent<TouchMessage>();
				for(int i=0; i<tm.sendObjects.Count; i++)
				{
					if(tm.sendObjects[i].sendObject!=null)  tm.sendObjects[i].sendObject.SendMessage(tm.sendObjects[i].methodName, tm.sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
				}
			}

		}
	}


	/// <summary>
	/// アイテムを直購入
	/// </summary>

	public void BuyStartDirectDiamond()
	{
		Debug.Log("OnClickBuy");

		bool gappalutionFlag = false;

		//単純な消費アイテムの場合
		if(currency == BuyDiamondButton.CurrencyType.Diamond && SaveData.instance.data.diamondPoint >= itemPrise)
		{
			if(currency == BuyDiamondButton.CurrencyType.Diamond)
			{
				SaveData.instance.data.diamondPoint-=itemPrise;

			}

			for(int i=0; i<buySccessMethodList.Count; i++)
			{	
				buySccessMethodList[i].Send();
			}

			for(int i=0; i<buyCloseMethodList.Count; i++)
			{	
				buyCloseMethodList[i].Send();
			}

			// Unlike BuyStart, no purchase sound plays on this path.
			window.openFlag = false;
	
		}
		else
		{
			// Coin purchases are forwarded to the coin button as in BuyStart, but a jewel
			// shortfall goes to the billing component instead of the plus button.
			if(currency == BuyDiamondButton.CurrencyType.Coin || gappalutionFlag)
			{
				GameObject parent =(currency!=BuyDiamondButton.CurrencyType.Diamond)?coinButton:plusButton;

				if(parent!=null)
				{
					TouchMessage tm = parent.GetComponent<TouchMessage>();
					for(int i=0; i<tm.sendObjects.Count; i++)
					{
						if(tm.sendObjects[i].sendObject!=null)  tm.sendObjects[i].sendObject.SendMessage(tm.sendObjects[i].methodName, tm.sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			else
			{
				Cross.Android.BillingControllerCustom bc = gameObject.GetComponent<Cross.Android.BillingControllerCustom>();

				// If the billing component is not on this GameObject, the click does nothing.
				if(bc!=null)  bc.OnClickExecuteOnCode();

			}

		}


	}

	//cash_history
	public static void SendUserItemsData(int itemCategory, int itemId, int stageNumber, int itemNum, int itemBefore, int itemAfter, int diamondValue, int diamondBefore, int diamondAfter)
	{
		// stageNumber is sent as coin_type, the jewel amounts as coin_usage, coin_before and
		// coin_after, and the item count with its before and after values as user_state01 to 03.
		// Start sends the request.
		JsonOperation json = JsonManager.Create(
			"https://history.example/SmartBowling_2Web/rest/history/insertUserItems",
			"device_id", Global.deviceId,	
			"item_category" , itemCategory.ToString(), 
			"item_id" , itemId.ToString(), 
			"coin_type"       , stageNumber.ToString(), 
			"coin_usage"      , diamondValue.ToString(),
			"coin_before", diamondBefore.ToString(),
			"coin_after", diamondAfter.ToString(), 
			"user_state01", itemNum.ToString(),
			"user_state02", itemBefore.ToString(), 
			"user_state03", itemAfter.ToString(), 
			"app_ver", "1"
		);
		json.Start();	
	}

    /// <summary>
    /// The sprite name depends only on category; the name that was set is also returned.
    /// </summary>
    public static string SetSpriteName(UISprite sprite, Category category, int itemId)
    {
        string name = string.Empty;
        switch(category)
        {
        case Category.LifeUp:
            name = "life";
            break;

        case Category.LifeLimitPlus:
            name = "add_life";
            break;

        case Category.Diamond:
            name = "diamond";
			break;
		
		case Category.Coin:
			name = "coin";
			break;

        case Category.StageUnlock:
            name = "frame_6_1";
            break;
        }

        sprite.spriteName = name;
        return name;
    }

    private static string GetItemSpriteName(UISprite sprite, int itemId, Category category)
    {
        return string.Empty;
    }

    /// <summary>
    /// 未対応
    /// </summary>
    public static void NotSupport(UISprite iconSprite, UILabel itemNameLabel)
    {
        itemNameLabel.text = MainManager.instance.GetLanguageIsJapanese()?"バージョン未対応":"Version not supported";
        iconSprite.spriteName = "block_24_1";
    }

    /// <summary>
    /// Adds itemNum to the counter for the category and returns the new total; StageUnlock and
    /// unlisted categories return 0.
    /// </summary>
    public static int GetItem(Category category, int itemId, int itemNum, int scale = 0, bool reloadScene = true)
    {
        int result = 0;
        switch(category)
        {
        case Category.Diamond:
            SaveData.instance.data.diamondPoint += itemNum;
            result = SaveData.instance.data.diamondPoint;
            break;

        case Category.Coin:
            SaveData.instance.data.coinNum += itemNum;
            result = SaveData.instance.data.coinNum;
            break;

        case Category.LifeUp:
            SaveData.instance.data.chancePoint += itemNum;
            result = SaveData.instance.data.chancePoint;
            break;

        case Category.LifeLimitPlus:
            SaveData.instance.data.addChance += itemNum;
            SaveData.instance.data.chancePoint += itemNum;
            // Raises both the limit and the current count but returns the limit: with addChance 2,
            // chancePoint 3 and itemNum 1 they become 3 and 4, and 3 is returned.
            result = SaveData.instance.data.addChance;
            break;

        case Category.StageUnlock:
            WorldManager.worldMode = WorldManager.Mode.Normal;
            // itemId acts as a star count for the first itemNum stages. Missing entries are
            // appended, and existing ones are only raised. For example, stars [3,1] with itemNum 3
            // and itemId 2 become [3,2,2], and stages 1 to 3 of world 0 are saved.
            for(int i=0; i<itemNum; i++)
            {
                if(SaveData.instance.data.stageStars.Count < i+1)
                {
                    SaveData.instance.data.stageStars.Add(itemId);
                }else{
                    if(SaveData.instance.data.stageStars[i] < itemId)   SaveData.instance.data.stageStars[i] = itemId;
                }
                SaveData.instance.StageSave(0, (i+1), SaveData.instance.data.stageStars[i]);
            }
            SaveData.instance.SetLevelFromStar();
            // The reload is optional so a caller can grant unlocks without leaving the current
            // scene.
            if(reloadScene) SceneManager2.instance.Load(Application.loadedLevelName);
            break;
        }

        // Save runs for every category, including ones that changed nothing.
        SaveData.instance.Save();

        return result;
    }

}
