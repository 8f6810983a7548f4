/*
 * Holds the shop's pricing and ad settings as static state, fills that state from a web
 * product-info response, and builds the on-screen list of diamond purchases. LoadProductInfo is
 * the entry point. On its first call it resets the static flags; on every call it pushes the saved
 * heart and stage-unlock prices to BuyDiamondButton and sends a request carrying the device id.
 * SuccessLoadProductInfo then resets the flags again and rebuilds the diamond list, the coin list
 * and the settings from the reply. Settings that must outlive the session are PlayerPrefs-backed
 * properties, several of which store 0 for true. Start runs for each shop instance and clones one
 * row per diamondInfoList entry, so it shows whatever list the last completed load left behind.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// ダイヤモンドショップを管理する
/// </summary>
public class DiamondShop : MonoBehaviour 
{
    /// <summary>
    /// ダイアモンドアイテム１個のスプライトのｙ座標の調整値
    /// </summary>
    private const float DistanceY = -90f;
    //広告を表示ステージナンバーのキー
    public const string AdDispStageKey = "AdDispStageKey";
    //広告表示対象のユーザーNoのキー
    public const string AdUserNoKey = "AdUserNoKey";
    //起動してから最初にだけ表示する広告のフラグ
    public const string UnityAdsStartKey = "UnityAdsStartKey";
    //ベガス本家ボーナスのキー
    public const string VegasClearBonusKey = "VegasClearBonusKey";
    //ベガス本家ボーナスのデフォルト値
    public const int VegasClearBonusDefault = 500;

    /// <summary>
    /// ハートの値段のデフォルト値
    /// </summary>
    public const int HeartDefaultPrice = 10;
    //ハートの値段のキー
    public const string HeartPriceKey = "HeartPriceKey";
    //ハートを買うのをダイヤで買うか課金で買かのフラグのキー
    public const string HeartPriceTypeDiamondKey = "HeartPriceTypeDiamondKey";
    //ハートセールのフラグのキー
    public const string HeartSaleKey = "HeartSaleKey";

    /// <summary>
    /// ステージ解放に必要なダイアモンドのデフォルト値
    /// </summary>
    public const int StageUnlockDiamondDefaultNum = 10;
    //ステージ解放に必要なダイアモンドの値のキー
    public const string StageUnlockDiamondNumKey = "StageUnlockDiamondNumKey";
    //ステージ解放をダイヤで行うかのフラグのキー
    public const string StageUnlockDiamondKey = "StageUnlockDiamondKey";
    //ステージ解放セールフラグのキー
    public const string StageUnlockSaleKey = "StageUnlockSaleKey";

    /// <summary>
    /// ゲームオーバーでダイヤを10個消費して残機1回復するのデフォルト値
    /// </summary>
    public const int ContinueDiamondDefaultNum = 10;
    //ゲームオーバーでダイヤを10個消費して残機1回復するのダイヤ値のキー
    public const string ContinueDiamondNumKey = "ContinueDiamondNumKey";
    //ゲームオーバーでダイヤを10個消費して残機1回復するのセールフラグのキー
    public const string ContinueSaleKey = "ContinueSaleKey";

    /// <summary>
    /// 休憩ボタンでダイヤを600個消費して残機1回復するのデフォルト値
    /// </summary>
    public const int HeartRecoverDefaultNum = 600;
    //休憩ボタンでダイヤを600個消費して残機1回復するのダイヤ値のキー
    public const string HeartRecoverNumKey = "HeartRecoverNumKey";
    //休憩ボタンでダイヤを600個消費して残機1回復するのセールフラグのキー
    public const string HeartRecoverSaleKey = "HeartRecoverSaleKey";

    //バナー広告表示フラグのキー
    public const string BannerDispKey = "BannerDispKey";
    /// <summary>
    /// Backs the private BannerNoDispAdUser property; it is written only from the string price
    /// field of othersList entry 119.
    /// </summary>
    private const string BannerNoDispAdUserKey = "BannerNoDispAdUserKey";

    /// <summary>
    /// ダイアモンド表示のアイテムのベースのスクリプト
    /// </summary>
    public DiamondShopItem diamondShopItemBase;

    /// <summary>
    /// アイテムパックのスクリプト
    /// </summary>
    public DiamondShopItem itemPack;
    /// <summary>
    /// 報酬付与ボタンのオブジェクト
    /// </summary>
    public GameObject rewardObject;
    /// <summary>
    /// TapJoyボタンのオブジェクト
    /// </summary>
    public GameObject tapJoyObject;

    /// <summary>
    /// 報酬ボタン表示フラグ
    /// </summary>
    private static bool RewardDispFlag = false;
    /// <summary>
    /// 報酬ボタン上部に表示フラグ
    /// </summary>
    private static bool RewardTopFlag = false;

    /// <summary>
    /// 前世代端末を判則する用のフラグ
    /// </summary>
    public static int oldGameFlag = 0;

    //広告出現率
    public static int UnityAdsParcent = 0;
    /// <summary>
    /// Filled from the volume of othersList entry 114. InitFlag does not reset it, so the value
    /// from the last successful load persists for the session.
    /// </summary>
    public static int AdLovinParcent = 0;
    /// <summary>
    /// Filled from the volume of othersList entry 113. Like the other ad percentages, InitFlag
    /// leaves it untouched.
    /// </summary>
    public static int AdColonyParcent = 0;
    /// <summary>
    /// Raw volume of othersList entry 115, stored as an int rather than a bool. Callers must
    /// interpret its values themselves.
    /// </summary>
    public static int FyberFlag = 0;

    /// <summary>
    ///  TapjoyAndCAReward情報のリスト
    /// </summary>
    public static List<TapjoyAndCAReward> TapjoyAndCARewardList = new List<TapjoyAndCAReward>()
    {
        new TapjoyAndCAReward(false, 0, TapjoyPlace.DiamondShop),
        new TapjoyAndCAReward(false, 0, TapjoyPlace.NoLife),
        new TapjoyAndCAReward(false, 0, TapjoyPlace.StageSelect),
        new TapjoyAndCAReward(false, 0, TapjoyPlace.FurnitureShop),
        new TapjoyAndCAReward(false, 0, TapjoyPlace.NormalShop),
        new TapjoyAndCAReward(false, 0, TapjoyPlace.CoinShop)
    };

    /// <summary>
    /// 日本でのアイテムパック価格
    /// </summary>
    public static int ItemPackPriceJp = 99;
    //海外でのアイテムパック価格
    public static string ItemPackPriceEn = "0.99";
    /// <summary>
    /// アイテムパックの内容数
    /// </summary>
    public static int ItemPackNum = 1;
    /// <summary>
    /// アイテムパックの説明文（日本語）
    /// </summary>
    public static string ItemPackDesJp = string.Empty;
    /// <summary>
    /// アイテムパックの説明分（英語）
    /// </summary>
    public static string ItemPackDesEn = string.Empty;
    /// <summary>
    /// アイテムパック表示フラグ
    /// </summary>
    public static bool ItemPackFlag = false;
    /// <summary>
    /// アイテムパックのスプライトを上段に表示させるかのフラグ
    /// </summary>
    public static bool ItemPackTopFlag = true;

    /// <summary>
    /// 時間限定イベントを表示するのフラグ
    /// </summary>
    public static bool EventButtonActive = false;

    /// <summary>
    /// 週間限定イベントを表示するのフラグ
    /// </summary>
    public static bool WeeklyEventButtonActive = false;

    /// <summary>
    /// ＨＡＲＤステージへ入場ボタンを表示するのフラグ
    /// </summary>
    public static bool DifficultStageButtonActive = false;

    /// <summary>
    /// ＨＡＲＤステージへ入場ボタンを表示するのフラグ(フリー解放表示用)
    /// </summary>
    public static bool DifficultStageFree = false;

    /// <summary>
    /// 巡業ボタンの再生禁止解除
    /// </summary>
    public static bool VisitButtonActive = false;

    //--- EASY_FACEBOOK 結果footerボタン表示率
    public static int ResultFooterAdPercentage = 0;
    /// <summary>
    /// Set from the volume of othersList entry 108. Its count partner ResultFooterNormalNum comes
    /// from the same entry's priceJp.
    /// </summary>
    public static int ResultFooterNormalPercentage = 0;

    /// <summary>
    /// Set from the priceJp of othersList entry 109, alongside ResultFooterAdPercentage from that
    /// entry's volume.
    /// </summary>
    public static int ResultFooterAdNum = 0;
    /// <summary>
    /// Set from the priceJp of othersList entry 108.
    /// </summary>
    public static int ResultFooterNormalNum = 0;

    //--- EASY_FACEBOOK 結果header質問テスト表示率
    public static int ResultHeaderPercentage = 0;
    /// <summary>
    /// Set from the priceJp of othersList entry 111; the matching percentage comes from that
    /// entry's volume.
    /// </summary>
    public static int ResultHeaderNum = 0;
    public static int BattleResultHeaderPercentage = 0;
    public static int BattleResultHeaderNum = 0;

    /// <summary>
    /// ガチャの値段
    /// </summary>
    public static int GachaPrice = 300;
    /// <summary>
    /// ガチャのセールフラグ
    /// </summary>
    public static bool GachaSale = false;


    //ルーレットTwitterコード入力フラグ
    public static bool RouletteTwitterFlag = false;

    /// <summary>
    /// 結果画面のSNS促進のフラグ
    /// </summary>
    public static bool ResultSocialFlag = false;
    /// <summary>
    /// 結果画面のSNS促進、日本版のＦＢかＬＩＮＥ促進のフラグ
    /// </summary>
    public static bool ResultSocialLineFlag = false;
    /// <summary>
    /// 日本版のＦＢかＬＩＮＥ促進の表示をランダムにするのフラグ
    /// </summary>
    private static bool ResultSocialRandomFlag = false;

    /// <summary>
    /// 結果画面表示１のURL
    /// </summary>
    private static string ResultSocial1URL = string.Empty;
    /// <summary>
    /// 結果画面表示２のURL
    /// </summary>
    private static string ResultSocial2URL = string.Empty;

    /// <summary>
    /// 結果画面表示１のｉＯＳURL
    /// </summary>
    private static string ResultSocial1URLiOS = string.Empty;
    /// <summary>
    /// 結果画面表示２のｉＯＳURL
    /// </summary>
    private static string ResultSocial2URLiOS = string.Empty;

    /// <summary>
    /// ダイヤモンドのセールフラグ
    /// </summary>
    public static bool SaleFlag = false;
    /// <summary>
    /// コインのセールフラグ
    /// スクリプトをここに持たせるのもアレだけど仕方ない
    /// </summary>
    public static bool CoinSaleFlag = false;

    /// <summary>
    /// 広告表示タイミング
    /// </summary>
    public enum UnityAdsType
    {
        /// <summary>
        /// Default after InitFlag. With None, the UnityAdsActive getter falls through every branch
        /// and returns false.
        /// </summary>
        None,
        /// <summary>
        /// Daily allows the reward video while the saved unityAdsDaily count is below
        /// UnityAdsDailyDispNum. The UnityAdsActive setter advances that count.
        /// </summary>
        Daily,//ハートが０のときに報酬動画再生ボタンを表示
        /// <summary>
        /// Start allows the video while UnityAdsStart is true. The UnityAdsActive setter clears
        /// that flag after one use.
        /// </summary>
        Start,//起動してから最初のロビーに表示
        //報酬動画再生ボタンを表示
        AnyTime,//デイリーとスタートとメッセージ表示のタイミングで表示
        /// <summary>
        /// Not a real timing. It is the exclusive upper bound used to validate othersList entry
        /// 110, so only the values 0 to 3 are accepted.
        /// </summary>
        Max
    }

    /// <summary>
    /// 広告表示タイミング
    /// </summary>
    public static UnityAdsType unityAdsType = UnityAdsType.None;

    //オンスの広告表示数
    public static int UnityAdsDailyDispNum = 1;
    //オンスの広告表示のハートの最大数
    public static int UnityAdsHeartMaxNum = 5;
    //Facebook使用のフラグ
    public static bool FacebookFlag = false;

    /// <summary>
    /// ダイヤモンドの一覧
    /// </summary>
    public static List<DiamondInfo> diamondInfoList = new List<DiamondInfo>()
    {
        new DiamondInfo("diamond1", 120, "0.99", 10, string.Empty, string.Empty, "diamond_1", 0, "BuySuccessDiamond", false),
        new DiamondInfo("diamond2", 600, "5.99", 52, string.Empty, string.Empty, "diamond_1", 1, "BuySuccessDiamond", false),
        new DiamondInfo("diamond3", 1200, "8.99", 110, string.Empty, string.Empty, "diamond_1", 2, "BuySuccessDiamond", false),
        new DiamondInfo("diamond4", 3600, "20.99", 360, string.Empty, string.Empty, "diamond_1", 3, "BuySuccessDiamond", false),
        new DiamondInfo("diamond5", 6000, "38.99", 650, string.Empty, string.Empty, "diamond_1", 4, "BuySuccessDiamond", false),
        new DiamondInfo("diamond6", 5400, "53.99", 810, string.Empty, string.Empty, "diamond_1", 5, "BuySuccessDiamond", false),
    };

    /// <summary>
    /// ダイアモンドの配置する際の座標
    /// </summary>
    private Vector3 pos;

    /// <summary>
    /// TapjoyAndCAReward情報のリストのフラグ及び百分率の初期化
    /// </summary>
    private static void InitTapjoyAndCAReward()
    {
        // Also used by InitFlag. It restores every place to hidden with a percentage of 100,
        // unlike the field initializer, which starts each entry at 0.
        for (int i = 0, l0 = TapjoyAndCARewardList.Count; i < l0; i++)
        {
            if (TapjoyAndCARewardList[i] == null) continue;
            TapjoyAndCARewardList[i].show = false;
            TapjoyAndCARewardList[i].caRewardPercentage = 100;
        }
    }

    /// <summary>
    /// ステージナンバーの値を返す
    /// </summary>
    public static int AdDispStage
    {
        // Returns 99999 when nothing has been saved; the value is otherwise written from
        // othersList entries 106 and 107.
        get { return PlayerPrefs.GetInt(AdDispStageKey, 99999); }
        set { PlayerPrefs.SetInt(AdDispStageKey , value); }
    }

    /// <summary>
    /// 広告表示対象ユーザーNoの値を返す
    /// 0はすべてのユーザーを対象とする
    /// マイナス値は広告表示しない
    /// </summary>
    public static int AdUserNo
    {
        // Defaults to -1. InitFlag writes -1 back on every load, before othersList entry 107 can
        // supply a new number.
        get { return PlayerPrefs.GetInt(AdUserNoKey, -1); }
        set { PlayerPrefs.SetInt(AdUserNoKey, value); }
    }

    /// <summary>
    /// 広告を表示できるユーザーかどうかチェックする
    /// </summary>
    public static bool AdUserCheck
    {
        get
        {
            // True only when save data is loaded and its adUser equals the persisted AdUserNo. For
            // example, a saved adUser of 3 with AdUserNo 3 gives true, and with AdUserNo -1 gives
            // false.
            return SaveData.instance != null && SaveData.instance.data != null
                && SaveData.instance.data.adUser == DiamondShop.AdUserNo;
        }
    }

    /// <summary>
    /// 結果画面表示のURLを返す
    /// </summary>
    public static string ResultSocialURL
    {
        get
        {
            string url = string.Empty;
            // When ResultSocialLineFlag is true the second URL is used, otherwise the first;
            // ResultSocialURLiOS applies the same choice to the iOS pair.
            if (ResultSocialLineFlag)
            {
                url = ResultSocial2URL;
            }
            else
            {
                url = ResultSocial1URL;
            }
            return url;
        }
    }
    /// <summary>
    /// 結果画面表示のiOSのURLを返す
    /// </summary>
    public static string ResultSocialURLiOS
    {
        get
        {
            string url = string.Empty;
            if (ResultSocialLineFlag)
            {
                url = ResultSocial2URLiOS;
            }
            else
            {
                url = ResultSocial1URLiOS;
            }
            return url;
        }
    }

    /// <summary>
    /// 結果画面表示のFBかLINEの表示を
    /// 日本版のみランダムにＦＢにしたりＬＩＮＥにしたりする
    /// </summary>
    public static void ResultSocialLineFlagRnadomShuffle()
    {
        // Only Japanese builds reshuffle, and only when ResultSocialRandomFlag is set; otherwise
        // ResultSocialLineFlag keeps its current value.
        if (!Utility.Japanese) return;
        if (ResultSocialRandomFlag)
        {
            // The int overload of Random.Range excludes its upper bound, so r is 0 or 1. That
            // gives the LINE choice about half the time.
            int r = UnityEngine.Random.Range(0, 2);
            ResultSocialLineFlag = r == 0 ? true : false;
        }
    }

    /// <summary>
    /// 起動してから最初のロビーで広告を表示するフラグ
    /// </summary>
    public static bool UnityAdsStart
    {
        // Stored inverted: a missing key or 0 means true, and setting true writes 0. A fresh
        // install therefore reads true.
        get { return PlayerPrefs.GetInt(UnityAdsStartKey, 0) == 0; }
        set { PlayerPrefs.SetInt(UnityAdsStartKey, value ? 0 : 1); }
    }

    /// <summary>
    /// ベガス本家ボーナスの値を返す
    /// </summary>
    public static int VegasClearBonus
    {
        // Falls back to VegasClearBonusDefault until othersList entry 101 stores a server value.
        get { return PlayerPrefs.GetInt(VegasClearBonusKey, VegasClearBonusDefault); }
        set { PlayerPrefs.SetInt(VegasClearBonusKey, value); }
    }

    /// <summary>
    /// ハートの値段を返す
    /// </summary>
    public static int HeartPrice
    {
        get { return PlayerPrefs.GetInt(HeartPriceKey, HeartDefaultPrice); }
        set { PlayerPrefs.SetInt(HeartPriceKey, value); }
    }

    /// <summary>
    /// ハートの購入タイプがダイヤかどうか返す
    /// </summary>
    public static bool HeartPriceTypeDiamond
    {
        // Inverted like UnityAdsStart: stored 0 or absent means diamonds are the currency.
        // SuccessLoadProductInfo sets it from entry 117, where priceJp 0 means true.
        get { return PlayerPrefs.GetInt(HeartPriceTypeDiamondKey, 0) == 0; }
        set { PlayerPrefs.SetInt(HeartPriceTypeDiamondKey, value ? 0 : 1); }
    }

    /// <summary>
    /// ハートセールかどうか
    /// </summary>
    public static bool HeartSale
    {
        // Not inverted: only a stored 1 means the heart is on sale, so an absent key reads false.
        get { return PlayerPrefs.GetInt(HeartSaleKey, 0) == 1; }
        set { PlayerPrefs.SetInt(HeartSaleKey, value ? 1 : 0); }
    }

    /// <summary>
    /// ステージ解放に必要なダイアモンドの値を返す
    /// </summary>
    public static int StageUnlockDiamondNum
    {
        get { return PlayerPrefs.GetInt(StageUnlockDiamondNumKey, StageUnlockDiamondDefaultNum); }
        set { PlayerPrefs.SetInt(StageUnlockDiamondNumKey, value); }
    }

    /// <summary>
    /// ステージ解放をダイヤで行うかどうか返す
    /// </summary>
    public static bool StageUnlockDiamond
    {
        // Inverted storage: 0 or absent means unlocking costs diamonds. Entry 116 with priceJp 0
        // sets this to true.
        get { return PlayerPrefs.GetInt(StageUnlockDiamondKey, 0) == 0; }
        set { PlayerPrefs.SetInt(StageUnlockDiamondKey, value ? 0 : 1); }
    }

    /// <summary>
    /// ステージ解放セールフラグ
    /// </summary>
    public static bool StageUnlockSale
    {
        // Sale flags use 1 for true, the opposite of the diamond-type flags above.
        get { return PlayerPrefs.GetInt(StageUnlockSaleKey , 0) == 1; }
        set { PlayerPrefs.SetInt(StageUnlockSaleKey , value ? 1 : 0); }
    }

    /// <summary>
    /// ゲームオーバーでダイヤを10個消費して残機1回復するのダイヤ値
    /// </summary>
    public static int ContinueDiamondNum
    {
        // Falls back to ContinueDiamondDefaultNum until othersList entry 117's sibling values are
        // loaded; it is read from PlayerPrefs on every access.
        get { return PlayerPrefs.GetInt(ContinueDiamondNumKey, ContinueDiamondDefaultNum); }
        set { PlayerPrefs.SetInt(ContinueDiamondNumKey, value); }
    }

    /// <summary>
    /// ゲームオーバーでダイヤを10個消費して残機1回復するのセールフラグ
    /// </summary>
    public static bool ContinueSale
    {
        get { return PlayerPrefs.GetInt(ContinueSaleKey, 0) == 1; }
        set { PlayerPrefs.SetInt(ContinueSaleKey, value ? 1 : 0); }
    }

    /// <summary>
    /// 休憩ボタンでダイヤを600個消費して残機1回復するのダイヤ値
    /// </summary>
    public static int HeartRecoverNum
    {
        // Written from the volume of othersList entry 118; HeartRecoverDefaultNum applies until
        // then.
        get { return PlayerPrefs.GetInt(HeartRecoverNumKey, HeartRecoverDefaultNum); }
        set { PlayerPrefs.SetInt(HeartRecoverNumKey, value); }
    }
    /// <summary>
    /// 休憩ボタンでダイヤを600個消費して残機1回復するのセールフラグ
    /// </summary>
    public static bool HeartRecoverSale
    {
        get { return PlayerPrefs.GetInt(HeartRecoverSaleKey, 0) == 1; }
        set { PlayerPrefs.SetInt(HeartRecoverSaleKey, value ? 1 : 0); }
    }

    /// <summary>
    /// バナー広告表示フラグ
    /// </summary>
    public static bool BannerDisp
    {
        get
        {
            int d = 0;
            // Banners show only when the stored flag is 0 (true is stored as 0) and the purchaser
            // override is off. For example, stored 0 with BannerNoDispAdUser true still gives
            // false.
            return PlayerPrefs.GetInt(BannerDispKey, d) == 0 && !BannerNoDispAdUser;
        }
        set { PlayerPrefs.SetInt(BannerDispKey, value ? 0 : 1); }
    }
    private static bool BannerNoDispAdUser
    {
        get
        {
            // True only when the stored flag is 1 and the loaded save data records a nonzero
            // isPurchase. A missing SaveData instance therefore never hides banners through this
            // path.
            return PlayerPrefs.GetInt(BannerNoDispAdUserKey, 0) == 1
                && SaveData.instance != null && SaveData.instance.data != null
                && SaveData.instance.data.isPurchase != 0;
        }
        set { PlayerPrefs.SetInt(BannerNoDispAdUserKey, value ? 1 : 0); }
    }

    /// <summary>
    /// 報酬付き動画を表示してよいかどうか
    /// </summary>
    public static bool UnityAdsActive
    {
        get
        {
            // A chancePoint of 5 or more blocks the reward video before the timing type is even
            // checked.
            if ( SaveData.instance.data.chancePoint >= 5 )
            {
                return false;
            }
            // AnyTime ignores both the daily counter and the start flag.
            if (unityAdsType == UnityAdsType.AnyTime)
            {
                return true;
            }
            else if ((unityAdsType == UnityAdsType.Daily)
                && (SaveData.instance.data.unityAdsDaily < UnityAdsDailyDispNum))
            {
                return true;
            }
            else if ((unityAdsType == UnityAdsType.Start)
                && UnityAdsStart)
            {
                return true;
            }
            return false;
        }
        set
        {
            // Assigning true changes nothing; only false records that a video was consumed.
            if (value)
            {
                return;
            }
            // The count is raised only while still below the limit, so repeated false assignments
            // cannot push it past UnityAdsDailyDispNum. The save is written right away so the
            // count survives restarts.
            if ((unityAdsType == UnityAdsType.Daily) && (SaveData.instance.data.unityAdsDaily < UnityAdsDailyDispNum))
            {
                ++SaveData.instance.data.unityAdsDaily;
                SaveData.instance.Save();
            }
            if ((unityAdsType == UnityAdsType.Start) && UnityAdsStart)
            {
                // Writes 1 to the UnityAdsStart key, ending Start-type availability until
                // LoadProductInfo's first-load branch writes true again.
                UnityAdsStart = false;
            }
        }
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {
        // Start reads the static list and flags, so whatever the latest successful load left in
        // diamondInfoList decides the rows built here.
        DiamondShopItem item = null;
        // Tracks the position of the last row placed. If no row is placed it stays at zero, and
        // the reward button then lands at (0, -90, 0).
        Vector3 transformLocalPosition = Vector3.zero;
        if (rewardObject != null)
        {
            rewardObject.SetActive(RewardDispFlag);
        }
        if (tapJoyObject != null)
        {
            // TapjoyAndCARewardList is indexed by the TapjoyPlace enum value, so its order must
            // match the enum's order.
            tapJoyObject.SetActive( TapjoyAndCARewardList[(int)TapjoyPlace.DiamondShop].show);
        }


        // Top placement puts the reward button where the template was and moves the template down
        // by one row. With the template at y = 0, the reward button ends at 0 and the diamond rows
        // start at -90.
        if (RewardTopFlag && (rewardObject != null))
        {
            rewardObject.transform.localPosition = diamondShopItemBase.transform.localPosition;
            pos = rewardObject.transform.localPosition;
            pos.y += DistanceY;
            diamondShopItemBase.transform.localPosition = pos;

        }

        // Instantiate copies the template's active state, so the template is enabled first so that
        // the clones start active.
        diamondShopItemBase.gameObject.SetActive(true);
        for (int i = 0, l = diamondInfoList.Count; i < l; i++)
        {
            if (diamondInfoList[i] == null) continue;
            // Entries that are null still advance i, which leaves a gap of one row at their
            // position.
            item = MonoBehaviour.Instantiate(diamondShopItemBase);
            // The clone is reparented under the template's parent and given its scale and
            // rotation, so it is laid out in the same UI space.
            item.transform.parent = diamondShopItemBase.transform.parent;
            item.transform.localScale = diamondShopItemBase.transform.localScale;
            item.transform.localEulerAngles = diamondShopItemBase.transform.localEulerAngles;
            pos = diamondShopItemBase.transform.localPosition;
            // Row i sits DistanceY * i below the template. With six entries and the template at y
            // = 0, the rows fall at 0, -90, -180, -270, -360 and -450.
            pos.y += DistanceY * i;
            item.transform.localPosition = pos;
            transformLocalPosition = pos;
            // Names are numbered from 1, so the first row is DiamondShopItem_1.
            item.name = "DiamondShopItem_" + (i + 1);
            // Enum.Parse throws if the product id is not exactly a member name of
            // BillingProductId, so every id in diamondInfoList must match one.
            item.billingControllerCustom.BillingProductId =
                (Cross.Android.BillingProductId)Enum.Parse(typeof(Cross.Android.BillingProductId), diamondInfoList[i].productId);
            item.buyButtonController.productIdentifier = diamondInfoList[i].productId;
            // Copies the entry's index, which SuccessLoadProductInfo sets to the entry's position
            // in the server list, nulls included.
            item.index = diamondInfoList[i].index;
            item.itemSprite.spriteName = diamondInfoList[i].itemSpriteName;
            // The sale mark follows each entry's own saleFlag; for server data that flag is true
            // when deleteFlg is 2.
            item.saleSprite.gameObject.SetActive(diamondInfoList[i].saleFlag);
            item.addNumLabel.text = "x" + diamondInfoList[i].num;
            // Only the country code "JP" gets yen and valueJP; every other code gets a dollar sign
            // and the valueEN string.
            item.velueLabel.text = Global.country != "JP" ? "＄" + diamondInfoList[i].valueEN : "￥" + diamondInfoList[i].valueJP;
            item.descriptionLabel.text = Global.country != "JP" ? diamondInfoList[i].descriptionEN : diamondInfoList[i].descriptionJP;
            // The description label is hidden when the chosen language's text is null or empty.
            item.descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(item.descriptionLabel.text));
        }
        // The template is disabled again so that only the clones appear in the list.
        diamondShopItemBase.gameObject.SetActive(false);

        if (!RewardTopFlag && (rewardObject != null))
        {
            // Bottom placement puts the reward button one row below the last row placed. With six
            // rows starting at 0, that is y = -540.
            rewardObject.transform.localPosition = transformLocalPosition + Vector3.up * DistanceY;
        }
    }

    /// <summary>
    /// 商品情報を読み込む
    /// </summary>
    public static void LoadProductInfo()
    {
        // The first call resets the static flags before any response arrives, so defaults apply
        // while the request is pending.
        if (firstLoad)
        {
            //最初の読み込みならフラグを初期化する。
            InitFlag();
            //起動してから最初のロビーでは広告を表示しない。
            UnityAdsStart = true;
            // Cleared after the first call, so later loads leave UnityAdsStart as it is;
            // SuccessLoadProductInfo still runs InitFlag on every success.
            firstLoad = false;
        }

        // Buttons first receive the persisted prices, so they show values even if the request
        // fails. Entries 116 and 117 update them again on success.
        BuyDiamondButton.UpdatePrice(BuyDiamondButton.ItemType.LifeUp, HeartPrice, HeartPriceTypeDiamond);
        BuyDiamondButton.UpdatePrice(BuyDiamondButton.ItemType.StagePlayUnlock, StageUnlockDiamondNum, true);

        // Posts the device id and routes the reply to the success or failure callback. Nothing
        // here waits for it, so the caller continues before the data arrives.
        JsonOperation Jo = JsonManager.Create(
                                    "https://api.game-shop.example/SmartBowling_2Web/rest/user/loadProductInfo",
                                    SuccessLoadProductInfo,
                                    FailureLoadProductInfo,
                                    null,
                                    new string[] { "device_id", Global.deviceId }
                                    );
        // Starts the request; until its callback runs, all static settings keep their reset or
        // previous values.
        Jo.Start();
    }
    private static void InitFlag()
    {
        // Only session statics and AdUserNo are reset. The other PlayerPrefs-backed prices and
        // flags keep their last saved values across loads.
        RewardDispFlag = false;
        RewardTopFlag = false;
        ItemPackFlag = false;
        InitTapjoyAndCAReward();
        EventButtonActive = false;
        WeeklyEventButtonActive = false;
        DifficultStageButtonActive = false;
        DifficultStageFree = false;
        VisitButtonActive = false;
        RouletteTwitterFlag = false;
        // Resetting to -1 makes AdUserCheck false for othersList entries processed before entry
        // 107, unless the saved adUser is itself -1.
        AdUserNo = -1;
        ResultSocialFlag = false;
        ResultSocialLineFlag = false;
        ResultSocialRandomFlag = false;
        ResultSocial1URL = string.Empty;
        ResultSocial2URL = string.Empty;
        ResultSocial1URLiOS = string.Empty;
        ResultSocial2URLiOS = string.Empty;
        unityAdsType = UnityAdsType.None;
        UnityAdsDailyDispNum = 1;
        UnityAdsHeartMaxNum = 5;
        FacebookFlag = false;
        ResultFooterAdPercentage = 0;
        ResultFooterNormalPercentage = 0;
        ResultFooterAdNum = 0;
        ResultFooterNormalNum = 0;
        ResultHeaderPercentage = 0;
        ResultHeaderNum = 0;
    }
    /// <summary>
    /// 最初の読み込みかどうかのフラグ
    /// </summary>
    static bool firstLoad = true;
    /// <summary>
    /// 商品情報読み込み成功時に呼ばれるコールバック   
    /// </summary>
    private static void SuccessLoadProductInfo(JsonOperation jo)
    {
        // Resetting before parsing means any setting missing from the reply returns to its
        // default. A null reply leaves everything in that reset state.
        InitFlag();

        ProductInfo ret = jo.GetJson<ProductInfo>();
        if (ret == null) return;
        //--- Billing Start---

        SaleFlag = false;

        // The diamond list is replaced only when the reply has at least one product. An empty or
        // missing list keeps the previous entries, including the built-in defaults.
        if ((ret.productList != null) && (ret.productList.Count > 0))
        {
            diamondInfoList.Clear();
            for (int i = 0, l = ret.productList.Count; i < l; i++)
            {
                if (ret.productList[i] == null) continue;
                // Server products carry their list position as index and the fixed success method
                // name. deleteFlg 2 marks a sale, which also raises SaleFlag.
                diamondInfoList.Add(new DiamondInfo(ret.productList[i].productId, ret.productList[i].priceJp,
                    ret.productList[i].price, ret.productList[i].volume,
                    ret.productList[i].descriptionJp, ret.productList[i].description,
                    ret.productList[i].spriteName, i, "BuySuccessDiamond",
                    ret.productList[i].deleteFlg == 2));
                if (ret.productList[i].deleteFlg == 2)
                {
                    SaleFlag = true;
                }
            }
        }



        CoinSaleFlag = false;

        //--- Billing Other---
        if ((ret.coinList != null) && (ret.coinList.Count > 0))
        {
            // The coin list is replaced under the same rule as diamonds, but its entries get an
            // empty success method name.
            CoinShop.coinInfoList.Clear();
            for (int i = 0, l = ret.coinList.Count; i < l; i++)
            {
                if (ret.coinList[i] == null) continue;
                CoinShop.coinInfoList.Add(new DiamondInfo(ret.coinList[i].productId, ret.coinList[i].priceJp,
                    ret.coinList[i].price, ret.coinList[i].volume,
                    ret.coinList[i].descriptionJp, ret.coinList[i].description,
                    ret.coinList[i].spriteName, i, string.Empty,
                    ret.coinList[i].deleteFlg == 2));
                if (ret.coinList[i].deleteFlg == 2)
                {
                    CoinSaleFlag = true;
                }
            }
        }

        // Each entry's id selects the setting it carries. volume, priceJp, price, descriptionJp
        // and deleteFlg are reused as different values depending on that id.
        if ((ret.othersList != null) && (ret.othersList.Count > 0))
        {
            for (int i = 0, l = ret.othersList.Count; i < l; i++)
            {
                if (ret.othersList[i] == null) continue;

                //ベガス本家ボーナス（５００）情報
                if (ret.othersList[i].id == 101)
                {
                    VegasClearBonus = ret.othersList[i].volume;
                }
                //報酬付与ボタン表示情報
                else if (ret.othersList[i].id == 102)
                {
                    //0=>下段に配置 1=>上段に配置
                    RewardDispFlag = true;
                    // Any nonzero volume counts as top placement; only 0 means bottom.
                    RewardTopFlag = ret.othersList[i].volume == 0 ? false : true;
                }
                //ダイアモンドショップ内ガチャ可能ボタン表示情報
                else if (ret.othersList[i].id == 103)
                {
                    // The CA reward percentage is taken from volume with no range check; entries
                    // 104 and 105 do the same for their places.
                    TapjoyAndCARewardList[(int)TapjoyPlace.DiamondShop].show = true;
                    TapjoyAndCARewardList[(int)TapjoyPlace.DiamondShop].caRewardPercentage = ret.othersList[i].volume;
                }
                //命数０からガチャ可能ボタン表示情報
                else if (ret.othersList[i].id == 104)
                {
                    TapjoyAndCARewardList[(int)TapjoyPlace.NoLife].show = true;
                    TapjoyAndCARewardList[(int)TapjoyPlace.NoLife].caRewardPercentage = ret.othersList[i].volume;
                }
                //ステージ選択からガチャ可能ボタン表示情報
                else if (ret.othersList[i].id == 105)
                {
                    TapjoyAndCARewardList[(int)TapjoyPlace.StageSelect].show = true;
                    TapjoyAndCARewardList[(int)TapjoyPlace.StageSelect].caRewardPercentage = ret.othersList[i].volume;
                }
                //広告表示ステージ情報
                else if (ret.othersList[i].id == 106)
                {
                    // When AdUserCheck is already true, entry 106 is skipped so it cannot
                    // overwrite the stage chosen for the targeted user. Whether that check passes
                    // depends on whether entry 107 came earlier in the list.
                    if (AdUserCheck) continue;
                    AdDispStage = ret.othersList[i].volume;
                }
                //広告表示対象ユーザー情報
                else if (ret.othersList[i].id == 107)
                {
                    //広告表示対象ユーザーNoの判断ステージナンバーは常に正常データを送る
                    AdUserNo = ret.othersList[i].priceJp;
                    // The entry's priceJp becomes the targeted user number. Only if the local
                    // adUser matches does its volume replace AdDispStage.
                    if (AdUserCheck)
                    {
                        AdDispStage = ret.othersList[i].volume;
                    }
                }

                //--- EASY_FACEBOOK 結果footerボタン表示率
                else if (ret.othersList[i].id == 108)
                {
                    ResultFooterNormalPercentage = ret.othersList[i].volume;
                    ResultFooterNormalNum = ret.othersList[i].priceJp;
                }
                else if (ret.othersList[i].id == 109)
                {
                    ResultFooterAdPercentage = ret.othersList[i].volume;
                    ResultFooterAdNum = ret.othersList[i].priceJp;
                }
                else if (ret.othersList[i].id == 110)
                {
                    //UnityAds報酬動画再生の表示タイミングFlagをセットする
                    if ((ret.othersList[i].volume >= 0) && (ret.othersList[i].volume < (int)UnityAdsType.Max))
                    {
                        // Out-of-range volumes leave unityAdsType at None, the value InitFlag
                        // restored at the start of this callback.
                        unityAdsType = (UnityAdsType)ret.othersList[i].volume;
                    }
                    //UnityAds報酬動画再生の表示タイミングがデイリー時の表示数をセットする
                    if (ret.othersList[i].priceJp > 0)
                    {
                        // Zero or negative counts are ignored, keeping the reset value of 1.
                        UnityAdsDailyDispNum = ret.othersList[i].priceJp;
                    }
                    //UnityAds報酬動画再生の表示タイミングの説明分にハートの最大値をセットする
                    if (!string.IsNullOrEmpty(ret.othersList[i].descriptionJp))
                    {
                        int intDes = 0;
                        // The heart maximum comes from descriptionJp parsed as an integer. Text
                        // that is not a number leaves the reset value of 5.
                        if (int.TryParse(ret.othersList[i].descriptionJp, out intDes))
                        {
                            UnityAdsHeartMaxNum = intDes;
                        }
                    }
                }
                else if (ret.othersList[i].id == 111)
                {
                    ResultHeaderPercentage = ret.othersList[i].volume;
                    ResultHeaderNum = ret.othersList[i].priceJp;
                }
                else if (ret.othersList[i].id == 112)
                {
                    UnityAdsParcent = ret.othersList[i].volume;
                }
                else if (ret.othersList[i].id == 113)
                {
                    AdColonyParcent = ret.othersList[i].volume;
                }
                else if (ret.othersList[i].id == 114)
                {
                    AdLovinParcent = ret.othersList[i].volume;
                }
                else if(ret.othersList[i].id == 115)
                {
                    FyberFlag = ret.othersList[i].volume;
                }
                //--- その他アイテム
                //--- ステージ解放
                else if (ret.othersList[i].id == 116)
                {
                    // Entry 116 saves the cost, sets the diamond currency when priceJp is 0 and
                    // sets the sale flag when deleteFlg is 2, then refreshes the unlock button at
                    // once.
                    StageUnlockDiamondNum = ret.othersList[i].volume;
                    StageUnlockDiamond = ret.othersList[i].priceJp == 0;
                    StageUnlockSale = ret.othersList[i].deleteFlg == 2;
                    BuyDiamondButton.UpdatePrice(BuyDiamondButton.ItemType.StagePlayUnlock, StageUnlockDiamondNum, true);
                }
                //--- ハート
                else if (ret.othersList[i].id == 117)
                {
                    // Same pattern for hearts: volume is the price, priceJp 0 selects diamonds,
                    // and deleteFlg 2 marks a sale.
                    HeartPrice = ret.othersList[i].volume;
                    HeartPriceTypeDiamond = ret.othersList[i].priceJp == 0;
                    HeartSale = ret.othersList[i].deleteFlg == 2;
                    BuyDiamondButton.UpdatePrice(BuyDiamondButton.ItemType.LifeUp, HeartPrice, HeartPriceTypeDiamond);
                }
                //--- 休憩ボタン
                else if (ret.othersList[i].id == 118)
                {
                    HeartRecoverNum = ret.othersList[i].volume;
                    HeartRecoverSale = ret.othersList[i].deleteFlg == 2;
                }
                //--- バナー広告
                else if (ret.othersList[i].id == 119)
                {
                    // The US build reads the banner switch from volume and all other countries
                    // read it from priceJp; in both cases 0 shows banners.
                    if ( Global.country.ToLower() == "us" )
                    {
                        BannerDisp = ret.othersList[i].volume == 0;
                    }
                    else
                    {
                        BannerDisp = ret.othersList[i].priceJp == 0;
                    }
                    if (!string.IsNullOrEmpty(ret.othersList[i].price))
                    {
                        int b = 1;
                        // Only a price string that parses to 1 hides banners for purchasers, while
                        // any other integer clears that. A non-numeric string leaves the stored
                        // flag unchanged.
                        if ( int.TryParse( ret.othersList[i].price , out b ) )
                        {
                            BannerNoDispAdUser = b == 1;
                        }
                    }
                }
                //--- ガチャ
                else if (ret.othersList[i].id == 120)
                {
                    // Gacha values are plain statics, so they persist for the session but are not
                    // saved to PlayerPrefs.
                    GachaPrice = ret.othersList[i].volume;
                    GachaSale = ret.othersList[i].deleteFlg == 2;
                }
            }
        }
    }
    /// <summary>
    /// 商品情報読み込み失敗時に呼ばれるコールバック   
    /// </summary>
    private static void FailureLoadProductInfo(JsonOperation jo)
    {
    }

    /// <summary>
    /// DiamondInfoリストから対象プロダクトIdのデータを返す
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    /// <returns>The diamond info.</returns>
    public static DiamondInfo GetDiamondInfo(string productId)
    {
        // A linear search that returns the first non-null entry with a matching id, or null when
        // nothing matches.
        for (int i = 0, l = diamondInfoList.Count; i < l; i++)
        {
            if (diamondInfoList[i] == null) continue;
            if (diamondInfoList[i].productId == productId)
            {
                return diamondInfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// One record per TapjoyPlace, holding whether that place's button is shown and its percentage.
    /// Entries 103 to 105 set the DiamondShop, NoLife and StageSelect records.
    /// </summary>
    public class TapjoyAndCAReward
    {
        /// <summary>
        /// ボタンを表示するかどうか
        /// </summary>
        public bool show = false;
        /// <summary>
        /// ＣＡガチャの百分率
        /// </summary>
        public int caRewardPercentage = 100;
        /// <summary>
        /// 報酬付与ボタンの表示位置
        /// </summary>
        public TapjoyPlace tapjoyPlace;

        /// <summary>
        /// Stores all three values as given; the static list passes false and 0 for every place.
        /// </summary>
        public TapjoyAndCAReward( bool show , int caRewardPercentage , TapjoyPlace tapjoyPlace )
        {
            this.show = show;
            this.caRewardPercentage = caRewardPercentage;
            this.tapjoyPlace = tapjoyPlace;
        }
        
    }

    /// <summary>
    /// The member order is the index into TapjoyAndCARewardList, so new places must be added to
    /// both in the same position.
    /// </summary>
    public enum TapjoyPlace
    {
        DiamondShop,//ダイアモンドショップからガチャ
        NoLife,//命数０からガチャ
        StageSelect,//ステージ選択からガチャ
        FurnitureShop,//鳩時計からガチャ
        NormalShop,//ショップからガチャ
        CoinShop,//コインショップからガチャ
    }
    /// <summary>
    /// ダイアモンドの情報クラス
    /// </summary>
    public class DiamondInfo
    {
        /// <summary>
        /// プロダクトId
        /// </summary>
        public string productId;
        /// <summary>
        /// 日本での値段
        /// </summary>
        public int valueJP;
        /// <summary>
        /// 海外での値段
        /// </summary>
        public string valueEN;
        /// <summary>
        /// 付与数
        /// </summary>
        public int num;
        /// <summary>
        /// 説明文(日本語)
        /// </summary>
        public string descriptionJP;
        /// <summary>
        /// 説明文(英語)
        /// </summary>
        public string descriptionEN;
        /// <summary>
        /// スプライト名
        /// </summary>
        public string itemSpriteName;
        /// <summary>
        /// ベースの座標番号
        /// </summary>
        public int index;
        /// <summary>
        /// 成功時にビヘイビアーで呼ばれるメソッド名
        /// </summary>
        public string successMethodName;
        /// <summary>
        /// セールかどうかフラグ
        /// </summary>
        public bool saleFlag;

        /// <summary>
        /// Used both for the built-in defaults and for rows built from server data. Coin entries
        /// reuse this type with an empty success method name.
        /// </summary>
        public DiamondInfo(string productId, int valueJP, string valueEN, int num, string descriptionJP, string descriptionEN, string itemSpriteName,
            int index, string successMethodName, bool saleFlag)
        {
            this.productId = productId;
            this.valueJP = valueJP;
            this.valueEN = valueEN;
            this.num = num;
            this.descriptionJP = descriptionJP;
            this.descriptionEN = descriptionEN;
            this.itemSpriteName = itemSpriteName;
            this.index = index;
            this.successMethodName = successMethodName;
            this.saleFlag = saleFlag;
        }
    }

    /// <summary>
    /// WEBから取得した商品情報
    /// </summary>
    [Serializable]
    public class ProductInfo
    {
        /// <summary>
        /// Each of the three lists may be null or empty, and the success callback then skips that
        /// list.
        /// </summary>
        public List<ProductData> productList;
        public List<ProductData> othersList;
        public List<ProductData> coinList;

        [Serializable]
        public class ProductData
        {
            /// <summary>
            /// For othersList this id selects the setting, from 101 to 120; ids outside that range
            /// are ignored.
            /// </summary>
            public int id;
            public string productId;
            public string name;
            public string spriteName;
            /// <summary>
            /// Read as the quantity for products and coins, and as the main setting value for most
            /// othersList entries.
            /// </summary>
            public int volume;
            /// <summary>
            /// Yen price for products; for othersList it carries a secondary value such as the user
            /// number, a currency selector or a count.
            /// </summary>
            public int priceJp;
            /// <summary>
            /// Dollar price string for products; for othersList entry 119 it holds the purchaser
            /// banner switch as text.
            /// </summary>
            public string price;
            public string descriptionJp;
            public string description;
            /// <summary>
            /// A value of 2 marks an entry as on sale everywhere it is read.
            /// </summary>
            public int deleteFlg;
            public int categoryId;
        }
    }
}
