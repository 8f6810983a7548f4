using UnityEngine;
using Cross.Android;

/// <summary>
/// ダイアモンドの表示する１個分
/// </summary>
public class DiamondShopItem : MonoBehaviour
{
    public BillingControllerCustom billingControllerCustom;
    /// <summary>
    /// UIButtonの親オブジェクト
    /// </summary>
    public BuyButtonController buyButtonController;
    /// <summary>
    /// ダイアモンドのスプライト
    /// </summary>
    public UISprite itemSprite;
    /// <summary>
    /// セールマークのスプライト
    /// </summary>
    public UISprite saleSprite;
    /// <summary>
    /// 料金のラベル
    /// </summary>
    public UILabel velueLabel;
    /// <summary>
    /// 付与するダイアモンドの数のラベル
    /// </summary>
    public UILabel addNumLabel;
    /// <summary>
    /// 説明文のラベル
    /// </summary>
    public UILabel descriptionLabel;
    /// <summary>
    /// ベースの座標番号
    /// </summary>
    public int index;
    /// <summary>
    /// コインショップのインスタンス
    /// </summary>
    public CoinShop coinShop;
    /// <summary>
    /// ダイアモンド情報
    /// </summary>
    public DiamondShop.DiamondInfo diamondInfo;

    /// <summary>
    /// Passes the assigned pack to the coin shop for purchase.
    /// </summary>
    private void BuyCoin()
    {
        // Nothing happens until both diamondInfo and coinShop are set. DiamondShop.Start sets
        // neither on the items it builds.
        if (diamondInfo == null || coinShop == null) return;
        coinShop.BuyCoin( diamondInfo );
    }
}
