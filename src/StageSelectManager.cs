/*
 * Runs the stage-select screen. Awake starts the banner once, reopens a pending Klondike window,
 * sets the map BGM and shows the Klondike lock until any stage has stars. Start works out the
 * world number from stars earned, hides world buttons that lead nowhere, and loads the stage-map
 * scene additively. Static flags carry requests across scene loads; for example, Update turns
 * ReadyWindowStartOpen into a single ready-window opening. The ready window shows stars, treasure
 * and play-lock state, and Update keeps the lock panel, colliders and unlock tween in step with
 * the SaveData flags that PlayLockTweenEnd clears.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cross.Android.Analytics;

public class StageSelectManager : MonoBehaviour
{
    /// <summary>
    /// よく使う定数
    /// </summary>
    public const int difficultUnlockStage = 999998;

    /// <summary>
    /// イベントが解放されるステージ番号
    /// </summary>
    public const int eventUnlockStage = 999997;

    /// <summary>
    /// アイテムの開放ステージ
    /// </summary>
    public const int UNLOCK_BATTLE = 2;
    /// <summary>
    /// When passed to checkItemLock as unlockStageNum, an item unlocks once starred stages plus one
    /// reach the value. For example, UNLOCK_NEXT 5 opens with 4 starred stages.
    /// </summary>
    public const int UNLOCK_NEXT = 5;
    public const int UNLOCK_WIND = 10;
    public const int UNLOCK_ADDJOKER = 6;
    public const int UNLOCK_SHUFFLE = 9;
    public const int UNLOCK_HAMMER = 3;
    public const int UNLOCK_KLONDIKE = 2;

    /// <summary>
    /// ベクター用テンポラリ
    /// </summary>
    private Vector3 vecTemp = new Vector3();

    /// <summary>
    /// ステージの星数表示
    /// </summary>
    public UISprite rankingStarSprite;

    /// <summary>
    /// Asked to CheckUnlockItem in SetNextStageReadyWindow before the ready window opens, so newly
    /// unlocked items show at once.
    /// </summary>
    public UnlockManager unlockManager;

    /// <summary>
    /// These are static, so they outlive scene reloads. The three first-flags let StartDragCamera
    /// retarget once per mode. ReadyWindowStartOpen is a one-shot request that Update consumes.
    /// ReadyActive is reset in Awake and recomputed every frame from readyWindowList.
    /// </summary>
    public static bool
        firstFlag = true,
        eventFirstFlag = true,
        difficultFirstFlag = true,
        ReadyWindowStartOpen,
        StageEventFlag = false,
        ReadyActive,
        KlondikeWindowOpen = false,
        KlondikeFingerActive = false;

    /// <summary>
    /// -1 means no preselection, 0 preselects Wind and 1 preselects Next. checkItemLock consumes it
    /// and sets it back to -1.
    /// </summary>
    public static int ItemDefaultUseNo = -1;

    public NoLifeWindow noLifeWindow;
    public GameObject tapJoyObject;

    public MessageWindow klondikeWindow;

    /// <summary>
    /// Shown by Awake only while stageStars is empty.
    /// </summary>
    public GameObject klondileLock;

    public GameObject klondileFinger;

    [SerializeField]
    private GameObject rouletteButton;

    /// <summary>
    /// Its label is rewritten in PlayEndlessEvent before any analytics use.
    /// </summary>
    public AnalyticsButton playAnalyticsButton;

    /// <summary>
    /// Update opens the ready window for this icon when ReadyWindowStartOpen is set. The request
    /// waits while this is null.
    /// </summary>
    public StageIcon targetStageIcon;

    private Vector3 pos;

    public BuyDiamondButton lifePointBuyButton;

    public float copyOffsetY;

    public GameObject nextWorldButton, prevWorldButton;

    public MessageWindow readyWindow;

    /// <summary>
    /// If any non-null entry is active, ReadyActive is true, which stops Update from opening a
    /// second ready window.
    /// </summary>
    [SerializeField]
    private List<GameObject> readyWindowList = new List<GameObject>();

    public Heart heart;

    public GameObject treasureWindow;

    public UISprite treasureSprite, treasureItem;

    public UILabel treasureNum;

    public UISprite treasureCheck;

    public GameObject descriptionWindow;

    public UILabel descriptionLabel;

    public UISprite catSprite;

    public GameObject draggablePanel;

    /// <summary>
    /// UseItem handles only windSkill and nextSkill, and Play stops their updates when a stage
    /// starts.
    /// </summary>
    public StageItem hammerSkill, shuffleSkill, windSkill, addjoker, nextSkill, movePlus;

    /// <summary>
    /// Filled from the first slot onward with the earned-star sprite, one slot per star.
    /// </summary>
    [SerializeField]
    private List<UISprite> readyStars;

    [SerializeField]
    private UILabel stageNumLabel;

    [SerializeField]
    private UILabel itemSelectLabel;

    public UISprite massSpriteBase;

    public List<UISprite> massSpriteList;

    public GameObject playButton;

    public GameObject playEventButton;

    [SerializeField]
    private Header header;

    public UILabel itemHelpLabel;
    /// <summary>
    /// Set when an item is preselected through ItemDefaultUseNo. UseItem then disables that item's
    /// collider once and clears the flag.
    /// </summary>
    private bool colliderOff;
    public GameObject animeFilter;

    public StageIcon stageIcon;

    public UILabel stageStarNum;

    public GameObject playLock;

    /// <summary>
    /// Enabled only while no unlock is pending (playUnlockFlag false).
    /// </summary>
    public BoxCollider playLockCollider;

    public UISprite playLockSprite;

    public GameObject playLockAnimeFilter;

    public ParticleSystem playLockParticle;

    /// <summary>
    /// Keeps the unlock tween from starting again on later frames. OpenReadyWindow resets it when a
    /// locked stage is shown.
    /// </summary>
    private bool playLockAnimeFlag;

    public MessageWindow playLockWindow;

    public MessageWindow playLockTextWindow;

    public MessageWindow playLockKlondikeWindow;

    public BuyDiamondWindow diamondItemInfoWindow;

    public UILabel unlockTitleLabel;

    public UISprite unlockBackground;
    
    public GameObject unlockButtonObject;
    public GameObject unlockBuyObject;
    public GameObject unlockDiamondObject;
    public GameObject unlockStarObject;
    public GameObject unlockTimeObject;
    public GameObject unlockStrokeObject;
    public GameObject unlockFacebookObject;

    public UILabel unlockTimeTitleLabel;
    public UILabel unlockTimeLabel;
    public UILabel unlockDiamondTitleLabel;
    public UILabel unlockDiamondLabel;
    public UILabel unlockStarTitleLabel;
    public UILabel unlockStarLabel;
    public UILabel unlockTicketTitleLabel;
    public UILabel unlockTicketLabel;
    public UILabel unlockFacebookTitleLabel;
    public UILabel unlockFacebookLabel;
    public UILabel unlockStrokeTitleLabel;
    public UILabel unlockStrokeLabel;

    private int[] unlockstrokeNum = new int[]{1,5,10,30,50,75,100};

    public MessageWindow diamondShopWindow;

    /// <summary>
    /// UpdatePlayLock keeps this and playButtonCollider opposite, so a locked stage takes taps on
    /// the unlock button and never on play.
    /// </summary>
    public BoxCollider buyLockStageButton;

    public BoxCollider playButtonCollider;

    private bool playLockTimerflg;

    /// <summary>
    /// stageMin through needStarNum are cached by OpenReadyWindow for a locked stage.
    /// UpdatePlayLock labels and StageUnlockStarButton read them, and they hold 0 until first set.
    /// </summary>
    private int stageMin;

    private int stageMax;

    private int totalStarNum;

    private int needStarNum;

    private int unlockKlondikeTarget;

    private bool unlockTimeFlag;

    private bool unlockFacebookFlag;

    public GameObject unlockDiamondSaleAnime;

    void Awake()
    {
        // Only the Awake that finds the count at zero or below plays the banner, because
        // incrementing the count makes later loads skip it.
        if (BannerObject.bannerviewCount <= 0)
        {
            BannerObject.bannerviewCount++;
            if (BannerObject.controller != null)
            {
                BannerObject.controller.Play();
            }
        }

        if(KlondikeWindowOpen)
        {
            // Cleared before opening, so one request opens the window once.
            KlondikeWindowOpen = false;
            klondikeWindow.Open();
        }

        MainManager.instance.AllSpriteTranslationInit();
        MainManager.instance.SetBGM(MainManager.BgmType.BgmMap);

        // The static value would otherwise carry the last scene's state until Update recomputes
        // it.
        ReadyActive = false;
        klondileLock.SetActive(SaveData.instance.data.stageStars.Count <= 0);
    }

    void Start()
    {
        // InitStageIcon must run first: it sets the map mode and world number that the stage-map
        // load reads. The auto-drag setup is kept near the end.
        InitStageIcon();
        StartDragCamera();
        InitLife();
        //ステージが自動的にドラッグされる処理を最後に回す
        InitNextStageMotion();
        //初期リミット
        InitStageStarNum();
        // The endless-event flag is dropped on entry unless the old-map event flag keeps it.
        if(!StageData.OldMapEventFlag)
            StageData.EndlessEventFlag = false;

        //タップジョイ
        tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[(int)DiamondShop.TapjoyPlace.StageSelect].show);

        //星色
        if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            // Normal mode keeps the sprite's default color.
            rankingStarSprite.color = Color.green;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            rankingStarSprite.color = Color.magenta;
        }

        // Free Difficult play is also honored in Play, which then ignores chancePoint.
        if(WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree)
        {
            heart.Free();
        }

        //PlayLock初期
        InitPlayLock();
    }

    private void SetScoreSuccess(bool result)
    {
        Debug.Log("AAAAAAA5_" + result);
    }

    void Update()
    {
        //PlayLock更新
        UpdatePlayLock();
        if (KlondikeFingerActive)
        {
            KlondikeFingerActive = false;
        }

        if (ReadyWindowStartOpen)
        {
            if (targetStageIcon != null)
            {
                // The request is consumed as soon as an icon exists. If the no-life window, an
                // active ready window or an already open ready window blocks it, the request is
                // dropped rather than retried.
                ReadyWindowStartOpen = false;
                if (!noLifeWindow.noLifeWindow.gameObject.activeSelf)
                {
                    if (!ReadyActive)
                    {
                        if (!readyWindow.openFlag)
                        {
                            OpenReadyWindow(targetStageIcon);
                        }
                    }
                }
            }
        }

        // The result is read at the top of the next frame's check, so a window opened this frame
        // blocks requests from the next frame on.
        bool active = false;
        for (int i = 0, iLength = readyWindowList.Count; i < iLength; ++i)
        {
            if (readyWindowList[i] == null)
            {
                continue;
            }

            if (readyWindowList[i].activeSelf)
            {
                active = true;
            }
        }
        ReadyActive = active;
    }

    //ステージマップ用の背景を追加する
    void InitStageMap()
    {
        // StageMapManager gets this manager before the map scene loads.
        StageMapManager.stageSelectManager = this;
        
        if (MainManager.instance.catFlag || !StageData.OldMapFlag)
        {
            if (WorldManager.worldMode == WorldManager.Mode.Normal)
            {
                Application.LoadLevelAdditive("StageMap1");
            }
            else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
            {
                // Difficult maps cycle through mapMax scenes. For example, with mapMax 3, world 4
                // gives 4 % 3 + 1 = 2, so "StageMapDifficult2" loads. Every other case loads
                // StageMap1.
                Application.LoadLevelAdditive("StageMapDifficult" + (WorldManager.GetWorldNumber() % StageMapManager.CurrentStageMap.mapMax + 1));
            }
            else
            {
                Application.LoadLevelAdditive("StageMap1");
            }
        }
        else
        {
            Application.LoadLevelAdditive("StageMap1");
        }
    }

    /// <summary>
    /// イベントに移行する
    /// </summary>
    void SetEventMap()
    {
        WorldManager.SetWorld(WorldManager.Mode.Event1);
    }

    void SetNormalMap()
    {
        WorldManager.SetPrevWorld();
    }

    //ステージセレクトを開始した際の挙動
    void StartDragCamera()
    {
        // On the first entry per mode, the target becomes one past the starred-stage count; for
        // example, 12 starred stages target stage 13. Later entries keep the current stage number.
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            if (firstFlag)
            {
                //次にプレイすべきステージで演出を入れておく
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                firstFlag = false;
            }
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            if (eventFirstFlag)
            {
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                eventFirstFlag = false;
            }
        }
        else if(WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            if (difficultFirstFlag)
            {
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                difficultFirstFlag = false;
            }
        }
    }

    void SetCameraTargetIcon(string index)
    {
        // int.Parse throws FormatException on text that is not a number.
        WorldManager.SetStageNumber(int.Parse(index));
    }

    //ライフ周りの情報を初期化する
    void InitLife()
    {
    }

    //ライフ購入ウィンドウを開く
    public void OpenLifePointBuyWindow()
    {
        lifePointBuyButton.OpenBuyWindow();
    }

    //ステージアイコンを初期化する
    void InitStageIcon()
    {
        //ワールドモードに合わせて適応するマップを変更する
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            // Other modes leave CurrentMode as it was.
            StageMapManager.CurrentMode = StageMapManager.Mode.Normal;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            StageMapManager.CurrentMode = StageMapManager.Mode.Difficult;
        }

        if (WorldManager.GetWorldNumber() < 0)
        {
            // A negative world number is derived from stars. For example, stageMax 20 and 45 stars
            // give world 45 / 20 = 2.
            WorldManager.SetWorldNumber(WorldManager.GetStageStarsCount() / (StageMapManager.CurrentStageMap.stageMax));

            if (WorldManager.GetStageStarsCount() >= WorldManager.GetStageTotal())
            {
                // When every stage is starred and the count is an exact multiple, division
                // overshoots. For example, 60 of 60 stages with stageMax 20 gives world 3, so it
                // steps back to the last world, 2.
                if(WorldManager.GetStageStarsCount() % StageMapManager.CurrentStageMap.stageMax == 0)
                { 
                    WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
                }
            }
        }

        //前のワールドがなくなる際はボタンを非表示にする
        if (WorldManager.GetWorldNumber() <= 0)
        {
            // Clamped so a negative world number never reaches the map load.
            WorldManager.SetWorldNumber(0);

            if (prevWorldButton.activeSelf)
            {
                prevWorldButton.SetActive(false);
            }
        }

        //次のワールドがなくなる際はボタンを非表示にする
        if (WorldManager.GetStageStarsCount() < (WorldManager.GetWorldNumber() + 1) * (StageMapManager.CurrentStageMap.stageMax) || WorldManager.GetWorldNumber() + 1 > (WorldManager.GetStageTotal() - 1) / StageMapManager.CurrentStageMap.stageMax)
        {
            if (nextWorldButton.activeSelf)
            {
                nextWorldButton.SetActive(false);
            }
        }

        // Counts the stages in this world: a trailing partial world gets total % stageMax. For
        // example, total 50 in world 2 gives 10. It is only logged.
        int stageOffset = StageMapManager.CurrentStageMap.stageMax;
        if (WorldManager.GetStageTotal() < StageMapManager.CurrentStageMap.stageMax * (WorldManager.GetWorldNumber() + 1))
        {
            stageOffset = WorldManager.GetStageTotal() % StageMapManager.CurrentStageMap.stageMax;
        }

        Debug.Log("ステージトータル" + WorldManager.GetStageTotal());
        Debug.Log("ワールドトータル" + WorldManager.GetStageTotal() / StageMapManager.CurrentStageMap.stageMax);
        Debug.Log("ワールドナンバー" + WorldManager.GetWorldNumber());
        Debug.Log("スタートータル" + WorldManager.GetStageStarsCount());
        Debug.Log("ワールドステージトータル" + stageOffset);

        InitStageMap();
    }

    //次のワールドへ行く際に使用する
    void SetNextWorld()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        // Both buttons lose their colliders for good, so neither can be tapped again during the
        // switch.
        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());

        WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() + 1);
    }

    //前のワールドへ行く際に使用する
    void SetPrevWorld()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());

        WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
    }

    /// <summary>
    /// Difficultワールドに遷移する
    /// </summary>
    private void SetDifficultWorld()
    { 
        if(!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());

        //フラグを入れ替え
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            WorldManager.worldMode = WorldManager.Mode.Difficult;
        }
        else
        {
            WorldManager.worldMode = WorldManager.Mode.Normal;
        }

        firstFlag = true;
    }

    /// <summary>
    /// 日曜日朝番組ワールドに遷移する
    /// </summary>
    private void SetSundayWorld()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        // Unlike the world and Difficult switches, the day-of-week and event switches leave the
        // navigation colliders in place.
        WorldManager.worldMode = WorldManager.Mode.Saturday_Sunday;

        firstFlag = true;
    }

    /// <summary>
    /// 月曜日ワールドに遷移する
    /// </summary>
    private void SetMondayWorld()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Monday;

        firstFlag = true;
    }

    /// <summary>
    /// 火曜日ワールドに遷移する
    /// </summary>
    private void SetTuesdayWorld()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Tuesday;

        firstFlag = true;
    }

    /// <summary>
    /// 水曜日ワールドに遷移する
    /// </summary>
    private void SetWednesdayWorld()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Wednesday;

        firstFlag = true;
    }

    /// <summary>
    /// 木曜日ワールドに遷移する
    /// </summary>
    private void SetThursdayWorld()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Thursday;

        firstFlag = true;
    }

    /// <summary>
    /// 金曜日ワールドに遷移する
    /// </summary>
    private void SetFridayWorld()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Friday;

        firstFlag = true;
    }

    private void SetEvent1World()
    {
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        WorldManager.worldMode = WorldManager.Mode.Event1;

        firstFlag = true;
    }

    public void OpenReadyWindow(StageIcon stageIcon)
    {
        if (stageIcon != null)
        {
            // Runs before GetStageNumber is read below. A null icon comes from PlayEndlessEvent,
            // which gets the bare "STAGE" label, no stars and no treasure.
            stageIcon.SetStageData();
        }

        readyWindow.openFlag = true;

        int starsCount = 0;

        int stageNumber = WorldManager.GetStageNumber();

        List<int> stages;

        if (stageIcon != null)
        {
            //星獲得数の取得
            stages = WorldManager.GetStageStars();

            // Stage numbers are 1-based, so stageNumber reads index stageNumber-1. A stage beyond the list
            // has no entry and shows 0 stars.
            if (stages != null && stages.Count > stageNumber - 1)
            {
                starsCount = stages[stageNumber - 1];
            }

            //stageのラベルを設定
            stageNumLabel.text = "STAGE:" + stageNumber;
        }
        else
        {
            //stageのラベルを設定
            stageNumLabel.text = "STAGE";
        }

        int massLength = readyStars.Count;

        // For example, starsCount 2 with three slots lights the first two and leaves the third
        // empty.
        for (int i = 0; i < massLength; ++i)
        {
            if (readyStars[i] == null)
            {
                continue;
            }

            if (starsCount > i)
            {
                readyStars[i].spriteName = "result_star_1";
                readyStars[i].SetDimensions(110, 110);
            }
            else
            {
                readyStars[i].spriteName = "result_star_2";
                readyStars[i].SetDimensions(110, 110);
            }
        }
        
        itemHelpLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "アイテムを選択してください" : "Choose items";

        //PlayLock用情報取得
        bool isPlayLock = stageNumber >= SaveData.instance.data.playLockStage && WorldManager.worldMode == WorldManager.Mode.Normal;
        if (isPlayLock)
        {
            stageMin = SaveData.instance.CheckPlayLockStageMinNum();
            // The range is inclusive. For example, min 41 with a count of 10 gives stages 41 to
            // 50.
            stageMax = stageMin + SaveData.instance.CheckPlayLockStageMaxNum() - 1;
            totalStarNum = SaveData.instance.CalcPlayLockStageStarNum();
            needStarNum = SaveData.instance.CalcNeedPlayLockStageStarNum();
        }

        playLock.gameObject.SetActive(isPlayLock);
        // UpdatePlayLock reads this flag every frame to choose which button collider is enabled.
        SaveData.instance.playLockFlag = isPlayLock;

        //PlayLockがONの時初期化
        if (isPlayLock)
        {
            // The unlock tween shrinks the sprite to zero and spins it, so scale and angle are
            // restored before it is shown again.
            playLockSprite.gameObject.transform.localScale = Vector3.one;
            playLockSprite.gameObject.transform.localEulerAngles = Vector3.zero;
            playLockAnimeFlag = false;
        }

        //宝箱の情報を初期化
        if (stageIcon && stageIcon.treasureFlag)
        {
            // A cat stage hides the reward window, but the check mark still follows starsCount.
            if (!stageIcon.catFlag)
            {
                treasureWindow.SetActive(true);
                BuyDiamondWindow.SetSpriteName(treasureItem, stageIcon.treasureCategory, 1);
                treasureNum.text = "x" + stageIcon.treasureNum;
            }
            else
            {
                treasureWindow.SetActive(false);
            }

            if (starsCount > 0)
            {
                treasureCheck.gameObject.SetActive(true);
            }
            else
            {
                treasureCheck.gameObject.SetActive(false);
            }
        }
        else
        {
            treasureWindow.SetActive(false);
        }
    }

	//アイテムのロックを解除に依存関係のある判定を入れている
	bool MovePlusCheck(StageItem stageItem)
	{
		// A false result locks the item in checkItemLock, which also happens during an endless
		// event.
		if(stageItem == null)
		{
			return false;
		}

        //イベントの場合ここで止めてしまう
        if (StageData.EndlessEventFlag)
        {
            return false;
        }

		return true;
	}
	
	private void Play()
	{
        // Free Difficult play goes ahead even with no chancePoint left.
        bool free = false;
        if(WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree)
        {
            free = true;
        }

		if (SaveData.instance.data.chancePoint > 0 || free) 
        {
            //ステージをロードする
            if (StageData.EndlessEventFlag)
            {
                // The heart animation gets this object and the name "PlayStage", which matches the
                // method here that loads the PyramidStage scene.
                heart.PlayAnimation(gameObject, "PlayStage", playButton, free);
            }
            else 
            {
                heart.PlayAnimation(gameObject, "PlayStage", playButton, free);
            }
            // Both filters come up so the ready window and map take no more input once play
            // starts.
            readyWindow.endMyFillter.SetActive(true);
            animeFilter.SetActive(true);

			//ダイアやライフの仮置き表示をリセットしておく
			header.diamondDummy = 0;
			
			//スキルの動作を止める
            windSkill.update = false;
            nextSkill.update = false;
		} 
        else 
        {
            // With no lives and a hidden buy button, nothing happens.
            if (lifePointBuyButton.gameObject.activeInHierarchy) 
            {
                lifePointBuyButton.OpenBuyWindow();
            }
		}
	}

    private void PlayEndlessEvent()
    {
        // StageEventFlag sends play to the event map. Otherwise EndlessEventFlag is set and the
        // ready window opens with no icon.
        if (StageEventFlag)
        {
            playAnalyticsButton.label = "StageSelect_EventMap";
            AnalyticsManager.SendEvent(playAnalyticsButton.category, playAnalyticsButton.action, playAnalyticsButton.label);
            SetEventMap();
        }
        else
        {
            playAnalyticsButton.label = "StageSelect_TimeAttackEvent";
            StageData.EndlessEventFlag = true;
            OpenReadyWindow(null);
        }
    }

    private void PlayStage()
    {
        SceneManager2.instance.Load("PyramidStage");
    }
	
	//アイテムを初期化する
    /// <summary>
    /// アイテム情報をボタンに設定
    /// </summary>
    void checkItemLock(StageItem stageItem, int unlockStageNum,int itemNum)
    {
		//該当ステージまで到達していない場合はアイテムをロックする
        if ((SaveData.instance.data.stageStars.Count + 1 >= unlockStageNum || WorldManager.worldMode != WorldManager.Mode.Normal) && MovePlusCheck(stageItem))
        {
            stageItem.numLabel.text = "x" + itemNum;
            stageItem.itemSprite.alpha = 1.0f;

            if (stageItem.lockSprite.gameObject.activeSelf)
            {
                stageItem.lockSprite.gameObject.SetActive(false);
            }
        }
        else 
        {
            stageItem.numLabel.text = " ";
            stageItem.itemSprite.alpha = 0.3f;
			
		    if(!stageItem.lockSprite.gameObject.activeSelf)
		    {
			    stageItem.lockSprite.gameObject.SetActive(true);
			}

			// A locked item also loses its tick, so it cannot stay selected.
			if(stageItem.checkSprite.gameObject.activeSelf)
			{
				stageItem.checkSprite.gameObject.SetActive(false);
			}
		}

        // This runs on every call whatever the item, and the value is reset before UseItem, so the
        // preselection happens only once.
        if (ItemDefaultUseNo == 0)
        {
            ItemDefaultUseNo = -1;
            colliderOff = true;
            UseItem("Wind");
        }
        else if (ItemDefaultUseNo == 1)
        {
            ItemDefaultUseNo = -1;
            colliderOff = true;
            UseItem("Next");
        }
    }

    /// <summary>
    /// アイテム使用用メソッド
    /// </summary>
    void UseItem(string itemName)
    {
        //他イベント用変数
        int num = 0;
        int planetNum = 0;

		StageItem stageItem = null;
        // Any other name leaves stageItem null, and the method returns.
        switch (itemName)
        {
            case "Wind": num = 0; stageItem = windSkill; break;
            case "Next": num = 1; stageItem = nextSkill; break;
        }

        //イベントのアイテム情報からアイテム購入価格を取得して比較を行う
        if (stageItem == null)
		{
			return;
		}

        int itemPrice = BuyDiamondButton.GetPriceButton(stageItem.buyButton.itemType);
        itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(stageItem.buyButton.itemType);
        // A new tick must be affordable after earlier reservations. For example, 100 diamonds with
        // 60 reserved and a price of 50 leaves 40 < 50, so the shop opens. Unticking is always
        // allowed. The tick sprite itself is not changed here.
        if (planetNum <= 0 && SaveData.instance.data.diamondPoint - header.diamondDummy < itemPrice && !stageItem.checkSprite.gameObject.activeSelf)
        {
            diamondShopWindow.openFlag = true;
        }
        else
        {
            if (planetNum <= 0)
            {
                // An already ticked item is being unticked, so its price is no longer held.
                if (stageItem.checkSprite.gameObject.activeSelf)
				{
                    header.diamondDummy -= itemPrice;
                }
				else
				{
                    header.diamondDummy += itemPrice;
                }
            }
			
			if(colliderOff)
			{
				colliderOff = false;
				stageItem.collider.enabled = false;
			}
        }
    }

    /// <summary>
    /// ネクストステージへのアニメーションの初期化
    /// </summary>
    void InitNextStageMotion()
    {
        // The filter raised here stays up until SetNextStageReadyWindow lowers it and opens the
        // ready window.
        if (!StageMapManager.autoNextStageOpen)
        {
            return;
        }

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
    }

    /// <summary>
    /// ネクスト時に使用するメソッド
    /// </summary>
    void SetNextStageReadyWindow()
    {
        if (animeFilter.activeSelf)
        {
            animeFilter.SetActive(false);
        }

        // Runs before the window opens so item locks already show any new unlock. The window uses
        // the stageIcon field, not targetStageIcon.
        unlockManager.CheckUnlockItem();
        OpenReadyWindow(stageIcon);
    }

    void InitStageStarNum()
    {
        //星数の取得
        stageStarNum.text = WorldManager.getStageStarsNum().ToString();
    }

    /// <summary>
    /// PlayLock初期化
    /// </summary>
    void InitPlayLock()
    {
        if(unlockFacebookFlag && DiamondShop.FacebookFlag)
        {
            unlockFacebookObject.SetActive(true);
        }
        else
        {
            // With the jewel option, three rows sit 140 apart (125, -15, -155). Without it, the
            // star and stroke rows are at 65 and -115. The Facebook branch leaves positions
            // unchanged.
            if (DiamondShop.StageUnlockDiamond)
            {
                unlockDiamondObject.transform.localPosition = new Vector3(0f, 125f, 0f);
                unlockStarObject.transform.localPosition = new Vector3(0f, -15f, 0f);
                unlockStrokeObject.transform.localPosition = new Vector3(0f, -155f, 0f);
            }
            else
            {
                unlockStarObject.transform.localPosition = new Vector3(0f, 65f, 0f);
                unlockStrokeObject.transform.localPosition = new Vector3(0f, -115f, 0f);
            }


            unlockFacebookObject.SetActive(false);
            unlockDiamondObject.SetActive(DiamondShop.StageUnlockDiamond);
        }
    }

    /// <summary>
    /// PlayLock更新
    /// </summary>
    void UpdatePlayLock()
    {
        //ステージ開放文言の更新
        if (playLockWindow.openFlag)
        {
            // Labels are rebuilt every frame while the lock window is marked open, from the values
            // OpenReadyWindow cached.
            float minutes = 0;
            string timeText = string.Empty;

            if (MainManager.instance.GetLanguageIsJapanese())
            {
                unlockTitleLabel.text = "ステージをアンロック！";
                unlockTimeTitleLabel.text = "時間でアンロック";
                unlockTimeLabel.text = timeText;
                unlockDiamondTitleLabel.text = "ジュエルでアンロック";
                unlockDiamondLabel.text = "x" + DiamondShop.StageUnlockDiamondNum;
                unlockStarTitleLabel.text = "ステージ" + stageMin + "～" + stageMax + "の★の数";
                unlockStarLabel.text = totalStarNum + "/" + needStarNum;
                unlockTicketTitleLabel.text = "チケットでアンロック";
                unlockTicketLabel.text = "￥99";
                unlockFacebookTitleLabel.text = "友達招待でアンロック";
                unlockFacebookLabel.text = "友達招待";
            }
            else
            {
                unlockTitleLabel.text = "Stage unlock！";
                unlockTimeTitleLabel.text = "Unlock time";
                unlockTimeLabel.text = timeText;
                unlockDiamondTitleLabel.text = "Unlock Jewel";
                unlockDiamondLabel.text = "x" + DiamondShop.StageUnlockDiamondNum;
                unlockStarTitleLabel.text = "Unlock stars";
                unlockStarTitleLabel.text = "Stage" + stageMin + "～" + stageMax + " total star";
                unlockStarLabel.text = totalStarNum + "/" + needStarNum;
                unlockTicketTitleLabel.text = "Unlock ticket";
                unlockTicketLabel.text = "＄0.99";
                unlockFacebookTitleLabel.text = "Unlock invitation";
                unlockFacebookLabel.text = "Invitation";
            }
        }

        // Play Lock有
        if (SaveData.instance.playUnlockFlag)
        {
            // Once an unlock is granted, the lock stops taking taps. While its window is still
            // shown, the flag is cleared and the jewel windows close; the tween waits until the
            // window is gone.
            playLockCollider.enabled = false;
            playLockAnimeFilter.gameObject.SetActive(true);

            if (playLockWindow.window.activeSelf)
            {
                if(playLockWindow.openFlag)
                {
                    playLockWindow.openFlag = false;
                }
                diamondItemInfoWindow.Close();
                diamondShopWindow.Close();
            }
            else if (!playLockAnimeFlag)
            {
                playLockAnimeFlag = true;
                // iTween scales the sprite to zero over 1 s and spins it 720 degrees over 0.9 s,
                // then calls PlayLockTweenEnd on this object.
                iTween.ScaleTo(playLockSprite.gameObject, iTween.Hash("scale", Vector3.zero, "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeInBounce, "oncompletetarget", gameObject, "oncomplete", "PlayLockTweenEnd"));
                iTween.RotateTo(playLockSprite.gameObject, iTween.Hash("z", 720, "time", 0.9f));
            }
        }
        // Play Lock無
        else
        {
            playLockCollider.enabled = true;
            playLockAnimeFilter.gameObject.SetActive(false);
        }

        // Reapplied every frame, so the colliders swap back the frame after PlayLockTweenEnd
        // clears playLockFlag.
        buyLockStageButton.enabled = SaveData.instance.playLockFlag;
        playButtonCollider.enabled = !SaveData.instance.playLockFlag;

        if(unlockDiamondSaleAnime != null)
        {
            unlockDiamondSaleAnime.SetActive(DiamondShop.StageUnlockSale);
        }
    }

    /// <summary>
    /// PlayLock終了演出終了後にイベント呼び出ししたいので専用のメソッドを用意
    /// </summary>
    void PlayLockTweenEnd()
    {
        playLock.gameObject.SetActive(false);
        // Clearing both flags lets UpdatePlayLock re-enable the lock collider, hide the filter and
        // give taps back to the play button.
        SaveData.instance.playLockFlag = false;
        SaveData.instance.playUnlockFlag = false;
        playLockParticle.Play();
    }

    /// <summary>
    /// ステージアンロックのボタンイベント
    /// </summary>
    void StageUnlockStarButton()
    {
        // Compares the totals cached when the ready window opened; they are not read again here.
        if (totalStarNum >= needStarNum)
        {
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Star);
        }
        else
        {
            playLockTextWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "★が足りないよ！" : "Short of star";
            playLockTextWindow.Open();
        }
    }

    /// <summary>
    /// Timeプレイロック
    /// </summary>
    void StageUnlockTimeButton()
    {
        playLockTextWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "もう少し待ってね！" : "Please wait";
        playLockTextWindow.Open();
    }

    /// <summary>
    /// Diamondプレイロック
    /// </summary>
    void StageUnlockDiamondButton()
    {
        if (SaveData.instance.data.diamondPoint >= DiamondShop.StageUnlockDiamondNum)
        {
            // Jewels are deducted before AddPlayLockStage. When short, only the shop's openFlag is
            // set.
            SaveData.instance.data.diamondPoint -= DiamondShop.StageUnlockDiamondNum;
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Diamond);
        }
        else
        {
            diamondShopWindow.openFlag = true;
        }
    }

    /// <summary>
    /// Klondikeプレイロック
    /// </summary>
    void StageUnlockKlondikeButton()
    {
        playLockKlondikeWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "クロンダイクをクリアしてね！" : "Please clear the Klondike";
        playLockKlondikeWindow.Open();
    }

    /// <summary>
    /// Facebookプレイロック
    /// </summary>
    void StageUnlockFacebookButton()
    {
        MainManager.instance.facebookInviteManager.OpenFacebookInviteWindowStagePlayLock();
    }

}
