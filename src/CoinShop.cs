/*
 * Builds the coin shop list by cloning a hidden template row for each entry in coinInfoList and
 * stacking the clones downward. Each clone keeps a reference to its entry and to this shop.
 * BuyCoin trades diamond points for coins when the balance covers the price, and otherwise opens
 * the diamond shop window.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinShop : MonoBehaviour
{
	/// <summary>
	/// Row i sits at the template's y plus -90 × i, so the third row (i = 2) is 180 units below the
	/// template.
	/// </summary>
	private const float DistanceY = -90f;

	public DiamondShopItem CoinShopItemBase;

	/// <summary>
	/// Static, so the list is shared by every CoinShop instance.
	/// </summary>
	public static List<DiamondShop.DiamondInfo> coinInfoList = new List<DiamondShop.DiamondInfo>
	{
		new DiamondShop.DiamondInfo(string.Empty, 10, string.Empty, 1000, "+0%", "+0%", "coin", 0, string.Empty, false),
		new DiamondShop.DiamondInfo(string.Empty, 50, string.Empty, 5500, "+10%", "+10%", "coin", 0, string.Empty, false),
		new DiamondShop.DiamondInfo(string.Empty, 110, string.Empty, 13200, "+20%", "+20%", "coin", 0, string.Empty, false),
		new DiamondShop.DiamondInfo(string.Empty, 250, string.Empty, 32500, "+30%", "+30%", "coin", 0, string.Empty, false),
		new DiamondShop.DiamondInfo(string.Empty, 420, string.Empty, 58800, "+40%", "+40%", "coin", 0, string.Empty, false)
	};

	public MessageWindow buySuccessWindow;

	public MessageWindow diamondShopWindow;

    public GameObject tapJoyObject;

	private Vector3 pos;

	private void Start()
	{
		DiamondShopItem diamondShopItem = null;
		// The template is switched on so that clones start active, and it is hidden again after
		// the loop.
		CoinShopItemBase.gameObject.SetActive(true);
		for (int i = 0; i < coinInfoList.Count; i++)
		{
			// A null entry is skipped but still uses up its index, which leaves a gap in the
			// layout.
			if (coinInfoList[i] != null)
			{
				diamondShopItem = Object.Instantiate(CoinShopItemBase);
				diamondShopItem.transform.parent = CoinShopItemBase.transform.parent;
				diamondShopItem.transform.localScale = CoinShopItemBase.transform.localScale;
				diamondShopItem.transform.localEulerAngles = CoinShopItemBase.transform.localEulerAngles;
				pos = CoinShopItemBase.transform.localPosition;
				pos.y = pos.y + DistanceY * i;
				diamondShopItem.transform.localPosition = pos;
				diamondShopItem.name = "CoinShopItem_" + (i + 1);
				diamondShopItem.index = coinInfoList[i].index;
				diamondShopItem.itemSprite.spriteName = coinInfoList[i].itemSpriteName;
				diamondShopItem.saleSprite.gameObject.SetActive(coinInfoList[i].saleFlag);
				diamondShopItem.addNumLabel.text = "x" + coinInfoList[i].num;
				diamondShopItem.velueLabel.text = coinInfoList[i].valueJP.ToString();
				// Any country other than "JP" gets the English description.
				diamondShopItem.descriptionLabel.text = ((!(Global.country == "JP")) ? coinInfoList[i].descriptionEN : coinInfoList[i].descriptionJP);
				diamondShopItem.descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(diamondShopItem.descriptionLabel.text));
				diamondShopItem.diamondInfo = coinInfoList[i];
				diamondShopItem.coinShop = this;
			}
		}
		CoinShopItemBase.gameObject.SetActive(false);
        // Shows the extra object based on the shared reward entry for the CoinShop place.
        tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[(int)DiamondShop.TapjoyPlace.CoinShop].show);
	}

	public void BuyCoin(DiamondShop.DiamondInfo diamondInfo)
	{
		buySuccessWindow.text = ((!MainManager.Japanese(false)) ? "Success!" : "ジュエルと交換しました！");
		// A balance equal to the price is enough.
		if (SaveData.instance.data.diamondPoint >= diamondInfo.valueJP)
		{
			SaveData.instance.data.diamondPoint -= diamondInfo.valueJP;
			SaveData.instance.data.coinNum += diamondInfo.num;
			buySuccessWindow.openFlag = true;
			// The earlier balances are worked back from the new ones: with 5000 points and a price
			// of 1000, the points become 4000 and 5000 is sent as the earlier value.
			BuyDiamondWindow.SendUserItemsData(1, 0, 0, diamondInfo.num, SaveData.instance.data.coinNum - diamondInfo.num, SaveData.instance.data.coinNum, diamondInfo.valueJP, SaveData.instance.data.diamondPoint + diamondInfo.valueJP, SaveData.instance.data.diamondPoint);
		}
		else
		{
			diamondShopWindow.openFlag = true;
		}
	}
}
