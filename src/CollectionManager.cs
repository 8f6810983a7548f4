/*
 * Shows the player's collection as 10 racks of 4 slots and runs a coin-paid gacha. Start clones
 * the template rack into the slot list, and SetItem fills each slot from the saved collection
 * rows. Gacha draws an item, records it, refreshes the slots and starts the animation. GachaSkip
 * runs when the animation ends or is skipped: it shows the result and, if the owned count grew
 * past a ball or lane threshold, an unlock window. collectionNum holds the owned count before a
 * draw so GachaSkip can compare against it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionManager : MonoBehaviour {

    /// <summary>
    /// Equals 10 racks times 4 slots; SetItem hides any slot at or past this index.
    /// </summary>
    public const int MaxCollection = 40;
    private List<Tbl_User_Item> currentCollectionList;
    public List<CollectionObject> collectionList = new List<CollectionObject>();
    public Rack rackBase;

    public GameObject saleObject;
    public UILabel price;
    /// <summary>
    /// Count of saved collection rows as of Start or the last GachaSkip.
    /// </summary>
    public int collectionNum = 0;

    public GameObject finger;

    bool gachaAnimationFlag = false;
    public GameObject gachaPanel;
    public GameObject newLabel;
    public GameObject newLabel2;
    public MessageWindow getWindow;
    public UISprite animationItemSprite;
    public UISprite ItemSprite;
    public Animator gachaAnimation;
    public MessageWindow coinShopWindow;
    public MessageWindow unlockWindow;
    public UISprite unlockIcon;

	// Use this for initialization
	void Start () 
    {
        MainManager.instance.AllSpriteTranslationInit();
        currentCollectionList = SaveData.instance.oRMAccess.GetCollection();
        collectionNum = currentCollectionList.Count;
        // Racks are built only when the inspector left the list empty.
        if (collectionList.Count <= 0)
        {
            //ラック生成
            for (int i = 0; i < 10; i++)
            {
                Rack rack = Instantiate(rackBase.gameObject).GetComponent<Rack>();
                rack.transform.parent = rackBase.transform.parent;
                rack.transform.localScale = rackBase.transform.localScale;
                // Each rack sits 113 units below the last: the third rack (i = 2) is at the
                // template's y minus 226.
                rack.transform.localPosition = new Vector3(rackBase.transform.localPosition.x, rackBase.transform.localPosition.y - i * 113.0f, 1.0f);
                rack.name = "Rack" + (i + 1);

                // Slots are added rack by rack, so list index i holds item i + 1: rack 2 slot 3 is
                // index 6, item 7.
                rack.item1.name = "c_" + (i + 1) + "_1";
                collectionList.Add(rack.item1);
                rack.item2.name = "c_" + (i + 1) + "_2";
                collectionList.Add(rack.item2);
                rack.item3.name = "c_" + (i + 1) + "_3";
                collectionList.Add(rack.item3);
                rack.item4.name = "c_" + (i + 1) + "_4";
                collectionList.Add(rack.item4);
            }
            rackBase.gameObject.SetActive(false);
        }

        SetItem();

        // The pointing finger is shown until the first gacha, and only when the player can afford
        // one; Gacha sets this same key to 1.
        if(PlayerPrefs.GetInt("CollettionTutorial",0) == 0 && SaveData.instance.data.coinNum >= DiamondShop.GachaPrice )
        {
            finger.SetActive(true);
        }  
	}

    void OnEnable()
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
        // Sale and price come from static DiamondShop values, so they are refreshed every frame.
        saleObject.SetActive(DiamondShop.GachaSale);
        price.text = DiamondShop.GachaPrice.ToString();
        if (gachaAnimationFlag)
        {
            // Once the first layer's current state has played through once (normalizedTime 1), the
            // draw ends as if skipped.
            if (gachaAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                GachaSkip();
            }
        }
	}

    /// <summary>
    /// For each slot, looks up the saved row with the same item id; a match sets the owned count
    /// from state01 and the new label from state02 == 1, and no match leaves itemNo at 0.
    /// </summary>
    void SetItem()
    {
        for (int i = 0; i < collectionList.Count; i++)
        {
            if (MaxCollection - 1 >= i)
            {
                collectionList[i].gameObject.SetActive(true);
                collectionList[i].itemId = 1 + i;
                collectionList[i].itemNo = 0;
                for (int n = 0; n < currentCollectionList.Count; n++)
                {
                    if (collectionList[i].itemId == currentCollectionList[n].item_id)
                    {
                        collectionList[i].itemNo = currentCollectionList[n].state01;
                        collectionList[i].newLabel.gameObject.SetActive( currentCollectionList[n].state02 == 1);
                        collectionList[i].question.gameObject.SetActive(false);
                        SaveData.instance.oRMAccess.UpdateNewCollection(collectionList[i].itemId);
                        break;
                    }
                }
            }
            else
            {
                collectionList[i].gameObject.SetActive(false);
            }
        }
    }

    //ガチャする
    public void BuyGacha()
    {
        // Coins are deducted before the draw; if too few, the coin shop opens instead.
        if (SaveData.instance.data.coinNum >= DiamondShop.GachaPrice)
        {
             SaveData.instance.data.coinNum -= DiamondShop.GachaPrice;
             Gacha();
        }
        else
        { 
            coinShopWindow.Open();
        }
        
    }

    public void CoinShopOpen()
    {
        coinShopWindow.Open();
    }

    public void Gacha()
    {
        gachaPanel.gameObject.SetActive(true);
        gachaAnimationFlag = true;
        // The integer Random.Range excludes its maximum, so ids run 1 to 40, matching
        // MaxCollection.
        int itemId = UnityEngine.Random.Range(1, 41);

        newLabel.SetActive( SaveData.instance.oRMAccess.UpdateCollection(itemId) );
        newLabel2.SetActive(newLabel.activeSelf);
        MainManager.instance.PlaySound(MainManager.SoundType.Gacha);
        animationItemSprite.spriteName = "c_" + itemId;
        ItemSprite.spriteName = "c_" + itemId;
        // Reloaded so SetItem shows the new draw and GachaSkip sees the new count.
        currentCollectionList = SaveData.instance.oRMAccess.GetCollection();
        SetItem();

        //チュートリアル的なのです
        PlayerPrefs.SetInt("CollettionTutorial", 1);
        finger.SetActive(false);
    }

    public void GachaSkip()
    {
        gachaAnimationFlag = false;
        gachaPanel.gameObject.SetActive(false);
        getWindow.Open();

        if (currentCollectionList.Count > collectionNum)
        {
            for (int i = 0; i < BallButton.BallMax; i++)
            {
                // If ball entry 2 holds 10 and the player now owns 10 rows, ball_icon_3 is shown;
                // the lane check below can set the icon after this one.
                if (BallButton.openCollectionList[i] == currentCollectionList.Count)
                {
                    unlockIcon.spriteName = "ball_icon_" + (i + 1);
                    unlockWindow.Open();
                    break;
                }
            }
            for (int i = 0; i < LaneButton.LaneMax; i++)
            {
                if (LaneButton.openCollectionList[i] == currentCollectionList.Count)
                {
                    unlockIcon.spriteName = "lane_icon_" + (i + 1);
                    unlockWindow.Open();
                    break;
                }
            }
        }

        // Becomes the baseline for the next draw.
        collectionNum = currentCollectionList.Count;
    }
}
