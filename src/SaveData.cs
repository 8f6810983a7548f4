/*
 * Keeps one persistent player-state object alive across scenes. On first Awake it sets global
 * device info, then Load rebuilds Data from integer and string key/value tables through oRMAccess,
 * settles the device id and derives the level from master level thresholds. Save writes every Data
 * field back in one transaction, keyed by the tbl_data_int_index and tbl_data_str_index ids, and
 * runs when the app pauses and after play-lock or chance changes. Item acquisition is reported to
 * the server through SendGetCatData, whose success marks the item as got locally and hands the
 * result to a single pending callback. Play-lock helpers compute which block of stages must be
 * starred, and small PlayerPrefs counters track dialog answers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveData : MonoBehaviour
{
	/// <summary>
	/// Accessor for the user tables: the int and string data rows, stage and score rows, and the
	/// item rows read and updated by the acquisition code.
	/// </summary>
	public ORMAccess oRMAccess;
	/// <summary>
	/// Accessor for master tables; used here for levels, skills and stage coin lists.
	/// </summary>
	public ORMAccessMst oRMAccessMst;
	/// <summary>
	/// Accessor whose stored device id, when present and non-empty, overrides every other source in
	/// Load.
	/// </summary>
	public ORMAccessDeviceId oRMAccessDeviceId;
	
	/// <summary>
	/// Set by the first SaveData to Awake; later copies destroy their own component, and most
	/// methods read state through this field rather than through this object.
	/// </summary>
	public static SaveData instance;
	
	/// <summary>
	/// マスタデータ・猫リスト
	/// </summary>
	public List<Mst_Cat> mst_catList = new List<Mst_Cat>();
	
	/// <summary>
	/// 既に使っていて、まだ獲得していない猫リスト
	/// </summary>
	public List<Tbl_User_Item> tbl_user_catList = new List<Tbl_User_Item>();
	
	/// <summary>
	/// マッチング中の猫　リスト
	/// </summary>
	public List<SaveData.CouplingCat> couplingCatList = new List<SaveData.CouplingCat>();

	/// <summary>
	/// スキルクールタイム中の猫　リスト
	/// </summary>
	public List<SaveData.SkillCoolTimeCat> skillCoolTimeCatList = new List<SaveData.SkillCoolTimeCat>();
	
	/// <summary>
	/// 現在のレベル
	/// </summary>
	public Mst_Level	currentLevel;
	/// <summary>
	/// 次のレベル
	/// </summary>
	public Mst_Level	nextLevel;
	/// <summary>
	/// レベルは最大か
	/// </summary>
	public bool	levelMax;
	
	/// <summary>
	/// Filled from master data at the end of Load.
	/// </summary>
	public System.Collections.Generic.List< Mst_Skill>	skillList;
	public System.Collections.Generic.List< Mst_Stage_Coin>	stageCoinList;
	public bool	couplingFinish;
    /// <summary>
    /// AddPlayLockStage sets this true and playLockFlag false when a lock is lifted.
    /// </summary>
    public bool playUnlockFlag;
    public bool playLockFlag;

    public const string plesentIconActive_key = "plesentIconActive";

    public const int chanceMax = 5;
    public const float addChanceTime = 600f;

    public int loginStrokeNum;
    public int loginEatNum;

	/// <summary>
	/// Entry of couplingCatList pairing a cat number and identity number with a remaining time
	/// value; serializable so Unity can store it on the component.
	/// </summary>
	[System.Serializable]
	public class CouplingCat{
		public int		catNo;
		public int		identityNo;
		public float	restTime;

		public CouplingCat(int catNo, int identityNo, float restTime)
		{
			this.catNo		= catNo;
			this.identityNo	= identityNo;
			this.restTime	= restTime;
		}
	}

	/// <summary>
	/// Same shape as CouplingCat, used for skillCoolTimeCatList.
	/// </summary>
	[System.Serializable]
	public class SkillCoolTimeCat{
		public int		catNo;
		public int		identityNo;
		public float	restTime;

		public SkillCoolTimeCat(int catNo, int identityNo, float restTime)
		{
			this.catNo		= catNo;
			this.identityNo	= identityNo;
			this.restTime	= restTime;
		}
	}

	// 保存データ
	[System.Serializable]
	public class Data{
		/// <summary>
		/// Persisted player state. Load starts from a fresh instance, so these initializers
		/// (chancePoint 5, level 1, newUser 1, playLockStage 35, ballNum 1, laneNum 100) are what a
		/// player gets for any row the tables lack.
		/// </summary>
		public int		user_id;
		public string	deviceId;
		public string	userName = string.Empty;
		/// <summary>
		/// One star count per normal stage, with stage n at index n-1; the play-lock window sums
		/// and JoinNormalStageStars read it.
		/// </summary>
		public System.Collections.Generic.List<int> stageStars = new System.Collections.Generic.List<int>();
		public double	playTime;
		public int		loginTotal;
		public float	addChanceTimer;
		/// <summary>
		/// Save writes the current DateTime.Now.Ticks for this row instead of this field, so after
		/// Load it holds the tick count of the last save.
		/// </summary>
		public long		logoutTime;
		public int		totalLoginDay;
		public int		continueLoginTotal;
		/// <summary>
		/// Stored in the table and in JoinUserItems as 0 when true and 1 when false; every reader
		/// converts back with == 0. The same holds for notificationFlag and muteSEFlag.
		/// </summary>
		public bool		muteFlag;
		public bool		notificationFlag;
		public int		chancePoint = 5;
		public int		addChance;
		public int		diamondPoint;
		public string	resisteredId;
		public int		level = 1;
		public int		newUser = 1;
		/// <summary>
		/// Starts at playLockStageStart and is advanced only by AddPlayLockStage.
		/// </summary>
		public int		playLockStage = playLockStageStart;
		public int		incentiveParam;
		public int		stageClearTotal;
		public int		stageGameOverTotal;
		public int		tapJoyPoints;
		public bool		muteSEFlag;
		public int		adUser;
		public int		unityAdsDaily;
		public int		unityAdsHeartNum;
		public int		isPurchase;
		public int		perfectNum;
        public int      coinNum;
        public int      ballNum = 1;
        public int      laneNum = 100;
	}

	// Stage 1~5 星数
	[System.Serializable]
	public class StageStarsData{
		/// <summary>
		/// Only difficult and eventStage1 are read in this class, by the Join methods.
		/// </summary>
		public System.Collections.Generic.List<int> difficult = new System.Collections.Generic.List<int>();	// easy,normal,hard
		public System.Collections.Generic.List<int> eventStage1 = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> eventStage2 = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> eventStage3 = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> eventStage4 = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> eventStage5 = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> saturday_sunday = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> monday = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> tuesday = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> wednesday = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> thursday = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> friday = new System.Collections.Generic.List<int>();
	};

	// 獲得通信の結果
	public class CatGetData{
		/// <summary>
		/// Shape of the acquisition reply; the success handler reads action_state01 as the
		/// category, 02 as the item number and 03 as the identity number.
		/// </summary>
		public int		action_state01;
		public int		action_state02;
		public int		action_state03;
		public int		user_state01;
		public int		user_state02;
		public int		user_state03;
		public int		user_state04;
		public int		user_state05;
	}
	
	/// <summary>
	/// Replaced wholesale by Load; Save reads it through instance.
	/// </summary>
	public Data	data;
	public StageStarsData	stageStarsData;

    /// <summary>
    /// Play-lock progression: the first lock sits at stage 35, the next at 60, then every 15 stages
    /// (75, 90, ...); from 75 on, the severe star ratio and lock time are returned.
    /// </summary>
    public const int playLockStageStart = 35;
    public const int playLockStageSecond = 60;
    public const int playLockStageSpan = 15;
    public const int playLockStageSevere = 75;
    public const float playLockStageUnlockStar = 1.5f;
    public const float playLockStageUnlockStarSevere = 1.5f;
    public const float playLockTime = 86400f;
    public const float playLockTimeSevere = 86400f;
    public const int PlayLockDiamondNum = 10;

    public const int FriendStrokeGetNumMax = 3;
	public const int FacebookInviteNumMax = 3;
    
    // クリアデータ初期化値
    public const float InitLockTime = -1f;

    /// <summary>
    /// Its integer value is sent as action_state02 by AddPlayLockStage.
    /// </summary>
    public enum PlayUnlockType
    {
        Time = 1,
        Star = 2,
        Ticket = 3,
        Diamond = 4,
        Facebook = 5,
        Stroke = 6,
    }

    [SerializeField]
    private MainManager mainManager;

    // 通知回数
    public const int NoSumMax = 5;

    /// <summary>
    /// initFlag is set when this becomes the singleton, so the global and data setup runs for the
    /// first object and again for one created after a scene reload destroyed the last.
    /// </summary>
    void Awake()
    {
        // Must run first, because it decides whether initFlag is set for this object.
        AwakeInstance();

        if (initFlag) {
            // InitGlobal runs before InitData so that Load can replace the Global.deviceId it sets
            // with a saved or device-table id.
            InitGlobal();
            InitData();

            initFlag = false;
        }
	}

    void Update()
    {
    }

    void OnApplicationPause(bool pause)
    {
        // Saves when the app goes to the background, since on mobile the process may be killed
        // without further callbacks.
        if (pause)
        {
            Save();
        }
    }

    void OnApplicationQuit()
    {
    }

    private void AwakeInstance()
    {
        if (instance == null)
        {
            instance = this;
            initFlag = true;
        }
        else
        {
            // Destroy(this) removes only this component; its GameObject stays alive.
            Destroy(this);
        }
    }

    /// <summary>
    /// Compares against the current data.playLockStage, so the ratio switches once the lock reaches
    /// 75.
    /// </summary>
    public float GetPlayLockStageUnlockStar()
    {
        if (instance.data.playLockStage >= playLockStageSevere)
        {
            return playLockStageUnlockStarSevere;
        }

        return playLockStageUnlockStar;
    }
    
    /// <summary>
    /// Returns the first stage number of the block that must be starred: up to 35 it is stage 1, up
    /// to 60 it is stage 35, beyond that it is 15 stages back, e.g. 90 gives 75.
    /// </summary>
    public int CheckPlayLockStageMinNum()
    {
        if (instance.data.playLockStage <= playLockStageStart)
        {
            return 1;
        }
        if (instance.data.playLockStage <= playLockStageSecond)
        {
            return playLockStageStart;
        }

        return (instance.data.playLockStage - playLockStageSpan);
    }

    /// <summary>
    /// Returns how many stages the block spans, paired with CheckPlayLockStageMinNum: lock 35
    /// covers stages 1–34 (34), lock 60 covers 35–59 (25), lock 75 covers 60–74 (15).
    /// </summary>
    public int CheckPlayLockStageMaxNum()
    {
        if (instance.data.playLockStage <= playLockStageStart)
        {
            return 34;
        }
        if (instance.data.playLockStage <= playLockStageSecond)
        {
            return 25;
        }

        return playLockStageSpan;
    }

    /// <summary>
    /// Sums stars over that block: for lock 60, min becomes index 34 and max 59, so
    /// stageStars[34..58] are added.
    /// </summary>
    public int CalcPlayLockStageStarNum()
    {
        int num = 0;

        var min = CheckPlayLockStageMinNum() - 1;
        var max = min + CheckPlayLockStageMaxNum();

        for (int i = min; i < max; i++)
        {
            // Indices outside stageStars count as zero, so stages with no entry simply add
            // nothing.
            if (i < 0 || data.stageStars.Count <= i) continue;

            num += data.stageStars[i];
        }

        return num;
    }

    /// <summary>
    /// Multiplies the block size by the star ratio and truncates: 34 × 1.5 = 51, 25 × 1.5 = 37.5 →
    /// 37, 15 × 1.5 = 22.5 → 22.
    /// </summary>
    public int CalcNeedPlayLockStageStarNum()
    {
        return (int)(CheckPlayLockStageMaxNum() * GetPlayLockStageUnlockStar());
    }

    public float GetPlayLockTime()
    {
        if (instance.data.playLockStage >= playLockStageSevere)
        {
            return playLockTimeSevere;
        }

        return playLockTime;
    }

	/// <summary>
	/// 全ステージ数からレベルを入手
	/// </summary>
	/// <param name='save'>
	/// セーブデータ　セーブするならtrue
	/// </param>
	public void SetLevelFromStar(bool save = false)
	{
		int		allStageStarsNum	= WorldManager.getStageStarsNumAll();	// 全ステージの星数

		// If even the first entry's threshold is not met, the level stays 1.
		int		level	= 1;	// レベル初期値
		var		levelList	= oRMAccessMst.GetMstLevelAll();
		// Assumes levelList is in ascending star order: it keeps the id of the last level whose
		// threshold is met and stops at the first one that is not, so with thresholds 0, 10, 25
		// and 12 stars the second level's id is kept. Null entries are skipped.
		for(int i=0,size=levelList.Count; i<size; i++)
		{
			if (levelList[i]==null)    continue;
			if (levelList[i].star <= allStageStarsNum)
			{
				level	= levelList[i].id;
			}
			else
			{
				break;
			}
		}
		instance.data.level	= level;
		// Refreshes currentLevel and nextLevel from the new level before any save.
		LoadLevel();
		if (save)
		{
			instance.Save();
		}
	}
	
	/// <summary>
	/// Looks up master rows for level and level+1; when level+1 has no row, nextLevel mirrors
	/// currentLevel and levelMax is set, so nextLevel is null only when currentLevel is too.
	/// </summary>
	public void LoadLevel()
	{
		var		level	= instance.data.level;
		currentLevel	= instance.oRMAccessMst.GetMstLevel(level);        // 現在のレベル
		nextLevel		= instance.oRMAccessMst.GetMstLevel(level+1);      // 次のレベル
		
		if (nextLevel == null){            // 無かったらレベル最大
			nextLevel       = currentLevel;
			levelMax        = true;
		} else {
			levelMax        = false;
		}
	}

	// 通常Stage Stars Data
	public string JoinNormalStageStars()
	{
		// Appends each star count's decimal text with no separator, e.g. [3, 1, 0] gives "310"; an
		// empty list gives an empty string.
		string	ret = string.Empty;
		for(int i=0,size=data.stageStars.Count; i<size; i++)
		{
			ret += data.stageStars[i];
		}
		return ret;
	}
	
	// イベントStage Stars Data
	public string JoinEventStageStars()
	{
		// Same digit concatenation over eventStage1.
		string	ret = string.Empty;
		for(int i=0,size=stageStarsData.eventStage1.Count; i<size; i++)
		{
			ret += stageStarsData.eventStage1[i];
		}
		return ret;
	}
	
	// 難易度Stage Stars Data
	public string JoinDifficultStageStars()
	{
		// Same digit concatenation over difficult.
		string	ret = string.Empty;
		for(int i=0,size=stageStarsData.difficult.Count; i<size; i++)
		{
			ret += stageStarsData.difficult[i];
		}
		return ret;
	}
	
	// ユーザーアイテムデータ
	public string JoinUserItems()
	{
		// Builds an underscore-joined string of 22 values whose positions match the cases of
		// SetUserItems, so the slot numbers in both methods must stay in step.
		string	ret = string.Empty;
		ret += data.addChance;						// 0
		ret += "_" + data.diamondPoint;				// 1
		ret += "_" + data.incentiveParam;			// 2
		ret += "_" + data.chancePoint;				// 3
		// playTime is truncated to a whole number here, and SetUserItems writes that int back, so
		// the fraction is lost on a round trip.
		ret += "_" + (int)data.playTime;			// 4
		ret += "_" + data.totalLoginDay;			// 5
		ret += "_" + data.continueLoginTotal;		// 6
		ret += "_" + data.stageClearTotal;			// 7
		ret += "_" + data.stageGameOverTotal;		// 8
		ret += "_" + data.tapJoyPoints;				// 9
		ret += "_" + data.newUser;					// 10
		// Booleans go out inverted, true as 0, matching SetUserItems, Load and Save.
		ret += "_" + ((data.muteFlag)?0:1);			// 11
		ret += "_" + ((data.muteSEFlag)?0:1);		// 12
		ret += "_" + ((data.notificationFlag)?0:1);	// 13
		ret += "_" + data.adUser;					// 14
		ret += "_" + data.unityAdsDaily;			// 15
		ret += "_" + data.unityAdsHeartNum;			// 16
		ret += "_" + data.isPurchase;				// 17
		ret += "_" + data.perfectNum;				// 18
        ret += "_" + data.coinNum;				    // 19
        ret += "_" + data.ballNum;				    // 20
        ret += "_" + data.laneNum;				    // 21

		return ret;
	}
	
	// ユーザーアイテムデータ 設定
	public void SetUserItems(int index, int itemNum)
	{
		// Writes one slot of the JoinUserItems layout; an index outside 0–21 changes nothing.
		switch(index)
		{
			case 0: instance.data.addChance	= itemNum; break;
			case 1: instance.data.diamondPoint	= itemNum; break;
			case 2: instance.data.incentiveParam	= itemNum; break;
			case 3: instance.data.chancePoint	= itemNum; break;
			case 4: instance.data.playTime	= itemNum; break;
			case 5: instance.data.totalLoginDay	= itemNum; break;
			case 6: instance.data.continueLoginTotal	= itemNum; break;
			case 7: instance.data.stageClearTotal	= itemNum; break;
			case 8: instance.data.stageGameOverTotal	= itemNum; break;
			case 9: instance.data.tapJoyPoints	= itemNum; break;
			case 10: instance.data.newUser	= itemNum; break;
			case 11: {
				// 0 means muted; turning mute on also stops the BGM at once if a MainManager with
				// a bgm exists.
				instance.data.muteFlag	= (itemNum==0);
                if(instance.data.muteFlag && MainManager.instance != null && MainManager.instance.bgm != null)
                    MainManager.instance.bgm.Stop();
            break;
            }
			case 12: {
				// Turning SE mute on also stops all sounds through MainManager when one exists.
				instance.data.muteSEFlag	= (itemNum==0);
                if(instance.data.muteSEFlag && MainManager.instance != null)
                    MainManager.instance.StopSoundAll();
            break;
            }
			case 13: instance.data.notificationFlag	= (itemNum==0); break;
			case 14: instance.data.adUser	= itemNum; break;
			case 15: instance.data.unityAdsDaily	= itemNum; break;
			case 16: instance.data.unityAdsHeartNum	= itemNum; break;
			case 17: instance.data.isPurchase	= itemNum; break;
			case 18: instance.data.perfectNum	= itemNum; break;
            case 19: instance.data.coinNum = itemNum; break;
            case 20: instance.data.ballNum = itemNum; break;
            case 21: instance.data.laneNum = itemNum; break;
        }
	}

    /// <summary>
    /// Callback of the one acquisition request allowed in flight; non-null means a request is
    /// pending.
    /// </summary>
    private System.Action<int> successAction;
    /// <summary>
    /// Returns false without sending while a callback is pending; otherwise it stores the callback
    /// and sends. The callback gets the item number on success or -1 on failure, and only while the
    /// Cage scene is loaded. Passing a null callback leaves nothing marked pending.
    /// </summary>
    public bool SendGetCatData(int catNo, int identityNo, int scale, ORMAccess.CategoryType category, System.Action<int> successAction)
    {
        //通信中以外は新規取得処理
        if (this.successAction != null) return false;
        
        this.successAction = successAction;
        
        SendGetCatData(catNo, identityNo, scale, category);
        
        return true;
    }

    /// <summary>
    /// Static so it outlives a destroyed SaveData; AwakeInstance sets it when a new singleton takes
    /// over, and Awake clears it after setup.
    /// </summary>
    static bool initFlag = true;

	/// <summary>
	/// Posts the acquisition to insertUserAction2 with action_category 6, the scale as
	/// user_state01, and routes the reply to SendGetCatDataSuccess or SendGetCatDataFairule. This
	/// overload leaves successAction untouched, yet its completion still runs FinallyCat, which
	/// fires and clears any pending callback.
	/// </summary>
	public void SendGetCatData(int catNo, int identityNo, int scale, ORMAccess.CategoryType category)
	{
		var	json = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(Global.API + "insertUserAction2",
			(p_json)=>SendGetCatDataSuccess(p_json),
			(p_json)=>SendGetCatDataFairule(p_json),
			null,
			new string[]{
				"device_id",		Global.deviceId,
				"action_state01",	((int)category).ToString(),
				"action_state02",	catNo.ToString(),
				"action_state03",	identityNo.ToString(),
                "user_state01",	    scale.ToString(),
                "action_category",	6.ToString(),
				"app_ver",			"1",
			}
		);
		json.Start();
	}

	// 送信成功 = 獲得
	public void SendGetCatDataSuccess(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
	{
		var			getData		= jo.GetJson<CatGetData>();
		var     categoryType	= (ORMAccess.CategoryType)getData.action_state01;
		var     catNo			= getData.action_state02;
		var     identityNo		= getData.action_state03;
		
		// Marks the item as Get locally, using the category, number and identity from the reply.
		UpdateItemUseFlag(categoryType, catNo, identityNo, ORMAccess.UseFlagType.Get);

        FinallyCat(catNo);
    }

    /// <summary>
    /// Defaults state05 to NotUse.
    /// </summary>
    public void UpdateItemUseFlag(ORMAccess.CategoryType catgoryType, int catNo, int identityNo, ORMAccess.UseFlagType useFlagType)
    {
        UpdateItemUseFlag(catgoryType, catNo, identityNo, useFlagType, ORMAccess.State05Type.NotUse);
    }

    /// <summary>
    /// Cat items go through the overload without state05, so state05 is ignored for that category.
    /// </summary>
    public void UpdateItemUseFlag(ORMAccess.CategoryType catgoryType, int catNo, int identityNo, ORMAccess.UseFlagType useFlagType, ORMAccess.State05Type state05)
    {
        if (catgoryType == ORMAccess.CategoryType.Cat)
        {
            instance.oRMAccess.UpdateDataItem(catgoryType, catNo, identityNo, useFlagType);
        }
        else
        {
            instance.oRMAccess.UpdateDataItem(catgoryType, catNo, identityNo, useFlagType, state05);
        }
    }

	// 送信失敗
	public void SendGetCatDataFairule(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
	{
        // -1 tells the pending callback that the request failed.
        FinallyCat(-1);
    }
    
    void FinallyCat(int catNo)
    {
		// The callback runs only while the Cage scene is loaded, but successAction is cleared in
		// every case so the next request can start.
		if (Application.loadedLevelName == "Cage" && successAction != null) successAction(catNo);

		successAction = null;
	}
    
    // 猫と道具　取得
    void CheckSendGetCatData()
	{
		// Walks category values 1 through 10.
		for (int i = 1; i < 11; i++)
		{
			CheckSendGetItemData((ORMAccess.CategoryType)i);
		}
	}

	/// <summary>
	/// Resends every item of the category whose use_flag is Get, through the overload without a
	/// callback.
	/// </summary>
	void CheckSendGetItemData(ORMAccess.CategoryType categoryType)
	{
		var	itemList	= instance.oRMAccess.GetDataItemList(categoryType);
		for (int i = 0, size = itemList.Count; i < size; i++)
		{
			if (itemList[i].use_flag == (int)ORMAccess.UseFlagType.Get)
			{
				// 取りこぼし確認がまだのやつ
				SendGetCatData(itemList[i].item_id, itemList[i].state03, itemList[i].state04, categoryType);
			}
		}
	}
	// //猫と道具　取得
	
	// 作成
    public void AddPlayLockStage(PlayUnlockType playUnlockType)
    {
		// Holds the lock being lifted, which is reported as action_state01.
		int		before	= data.playLockStage;
        // 35 jumps to 60; every later lock moves 15 further, 60 → 75 → 90.
        if (data.playLockStage == playLockStageStart)
        {
            data.playLockStage = playLockStageSecond;
        }
        else
        {
            data.playLockStage += playLockStageSpan;
        }

        instance.playLockFlag = false;
        instance.playUnlockFlag = true;

        // Logs the unlock with action_category 9 and the unlock type; no reply handlers are
        // passed.
        var json = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(Global.API + "insertUserAction",
            new string[]{
                        "device_id",        Global.deviceId,
                        "action_category",	9.ToString(),
                        "action_state01",    "" + before,
                        "action_state02",   ((int)playUnlockType).ToString(),
				        "action_state03",	0.ToString(),
                        "app_ver",			"1",
                        }
        );
        json.Start();

        // Saved at once so the advanced lock survives a restart.
        instance.Save();
    }

    void InitData()
    {
        Load();
    }

    /// <summary>
    /// Row Ids of the integer table. Load and Save key on these numbers, so changing a value
    /// reassigns stored data. Save writes them in this ascending order, and total is one past the
    /// last Id.
    /// </summary>
    public enum tbl_data_int_index
    {
        user_id             = 0,
        loginTotal          = 1,
        chancePoint         = 2,
        totalLoginDay       = 3,
        continueLoginTotal  = 4,
        muteFlag            = 5,
        notificationFlag    = 6,
        addchance           = 7,
        diamondPoint        = 8,
        level               = 9,
        playLockStage       = 10,
        incentiveParam      = 11,
        stageClearTotal     = 12,
        stageGameOverTotal  = 13,
        tapJoyPoints        = 14,
        muteSEFlag          = 15,
        newUser             = 16,
        adUser              = 17,
        unityAdsDaily       = 18,
        unityAdsHeartNum    = 19,
        isPurchase          = 20,
        perfectNum          = 21,
        coinNum             = 22,
        ballNum             = 23,
        laneNum             = 24,

        total,
    }

    /// <summary>
    /// Row Ids of the string table; numeric and time fields are stored here as text and parsed in
    /// Load.
    /// </summary>
    public enum tbl_data_str_index
    {
        deviceId        = 0,
        userName        = 1,
        playTime        = 2,
        addChanceTimer  = 3,
        logoutTime      = 4,
        resisteredId    = 5,

        total,
    }
    
    void Load()
    {
        // Without a database the current data field stays as it is and nothing below runs.
        if (oRMAccess == null || oRMAccess.dbManager == null) return;
        // Starts from Data's initializers so that rows missing from the table keep their defaults.
        Data data = new Data();

        var dataIntList = oRMAccess.GetDataInt();
        tbl_data_int_index index = tbl_data_int_index.total;
        for (int i = 0, size = dataIntList.Count; i < size; i++)
        {
            // Ids outside the enum match no case and are ignored.
            index = (tbl_data_int_index)dataIntList[i].Id;
            switch (index)
            {
                case tbl_data_int_index.user_id:            data.user_id            = dataIntList[i].Data; break;
                case tbl_data_int_index.loginTotal:         data.loginTotal         = dataIntList[i].Data; break;
                case tbl_data_int_index.chancePoint:        data.chancePoint        = dataIntList[i].Data; break;
                case tbl_data_int_index.totalLoginDay:      data.totalLoginDay      = dataIntList[i].Data; break;
                case tbl_data_int_index.continueLoginTotal: data.continueLoginTotal = dataIntList[i].Data; break;
                // 0 is stored for true.
                case tbl_data_int_index.muteFlag:           data.muteFlag           = (dataIntList[i].Data == 0); break;
                case tbl_data_int_index.notificationFlag:   data.notificationFlag   = (dataIntList[i].Data == 0); break;
                case tbl_data_int_index.addchance:          data.addChance          = dataIntList[i].Data; break;
                case tbl_data_int_index.diamondPoint:       data.diamondPoint       = dataIntList[i].Data; break;
                case tbl_data_int_index.level:              data.level              = dataIntList[i].Data; break;
                case tbl_data_int_index.playLockStage:      data.playLockStage      = dataIntList[i].Data; break;
                case tbl_data_int_index.incentiveParam:     data.incentiveParam     = dataIntList[i].Data; break;
                case tbl_data_int_index.stageClearTotal:    data.stageClearTotal    = dataIntList[i].Data; break;
                case tbl_data_int_index.stageGameOverTotal: data.stageGameOverTotal = dataIntList[i].Data; break;
                case tbl_data_int_index.tapJoyPoints:       data.tapJoyPoints       = dataIntList[i].Data; break;
                case tbl_data_int_index.muteSEFlag:         data.muteSEFlag         = (dataIntList[i].Data == 0); break;
                case tbl_data_int_index.newUser:            data.newUser            = dataIntList[i].Data; break;
                case tbl_data_int_index.adUser:             data.adUser             = dataIntList[i].Data; break;
                case tbl_data_int_index.unityAdsDaily:      data.unityAdsDaily      = dataIntList[i].Data; break;
                case tbl_data_int_index.unityAdsHeartNum:   data.unityAdsHeartNum   = dataIntList[i].Data; break;
                case tbl_data_int_index.isPurchase:         data.isPurchase         = dataIntList[i].Data; break;
                case tbl_data_int_index.perfectNum:         data.perfectNum         = dataIntList[i].Data; break;
                case tbl_data_int_index.coinNum:            data.coinNum            = dataIntList[i].Data; break;
                case tbl_data_int_index.ballNum:            data.ballNum            = dataIntList[i].Data; break;
                case tbl_data_int_index.laneNum:            data.laneNum            = dataIntList[i].Data; break;
            }
        }

        var dataStrList = oRMAccess.GetDataStr();
        tbl_data_str_index dataStrIndex = tbl_data_str_index.total;
        for (int i = 0, size = dataStrList.Count; i < size; i++)
        {
            dataStrIndex = (tbl_data_str_index)dataStrList[i].Id;
            switch (dataStrIndex)
            {
                case tbl_data_str_index.deviceId:        data.deviceId        = dataStrList[i].Data; break;
                case tbl_data_str_index.userName:        data.userName        = dataStrList[i].Data; break;
                // double.Parse, float.Parse and long.Parse throw on text that is not a number, so
                // a malformed row stops Load here.
                case tbl_data_str_index.playTime:        data.playTime        = double.Parse(dataStrList[i].Data); break;
                case tbl_data_str_index.addChanceTimer:  data.addChanceTimer  = float.Parse(dataStrList[i].Data); break;
                case tbl_data_str_index.logoutTime:      data.logoutTime      = long.Parse(dataStrList[i].Data); break;
                case tbl_data_str_index.resisteredId:    data.resisteredId    = dataStrList[i].Data; break;
            }
        }

        if (data != null)
        {
            instance.data = data;
        }

        // Stage data is loaded before SetLevelFromStar below, which takes the level from
        // WorldManager's star total.
        WorldManager.LoadStageData();
        WorldManager.InitDebugDevice();

        // Device id precedence: the value set in InitGlobal, replaced by a non-empty saved id,
        // replaced in turn by a non-empty id from the device-id table.
        if (instance.data.deviceId != null && instance.data.deviceId.Length > 0)
        {
            Global.deviceId = instance.data.deviceId;
        }

        if (oRMAccessDeviceId != null && oRMAccessDeviceId.dbManager != null)
        {
            var deviceId = oRMAccessDeviceId.GetDeviceId();

            if (!string.IsNullOrEmpty(deviceId))
            {
                Global.deviceId = deviceId;
            }
        }

        // データを元にレベルアップチェック
        SetLevelFromStar(false);

		// Master lists are fetched last.
		skillList	= oRMAccessMst.GetMstSkillAll();
		stageCoinList	= oRMAccessMst.GetMstStageCoinAll();
    }

	/// <summary>
	/// Stageのセーブ
	/// </summary>
	/// <param name='gameMode'>
	/// Game mode.
	/// </param>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	/// <param name='data'>
	/// Data.
	/// </param>
	public void StageSave(int gameMode, int stage, int data)
	{
		// Stage rows are written only when the database is available; otherwise the call does
		// nothing.
		if (oRMAccess != null && oRMAccess.dbManager != null)
		{
			oRMAccess.UpdateStage(gameMode, stage, data);
		}
	}

    /// <summary>
    /// Upserts one row. It relies on dataIntList being ordered by Id and on callers asking for Ids
    /// in ascending order: a matching row is updated and removed, so each later call finds its row
    /// at or near the front, and reaching a larger Id first means the row is missing, so it is
    /// inserted. A null or empty list inserts directly.
    /// </summary>
    void InsertAndUpdateInt(ref List<Tbl_Data_Int> dataIntList, int itemId, int data)
    {
        if (dataIntList == null || dataIntList.Count <= 0)
        {
            oRMAccess.InsertDataInt2(itemId, data);
            return;
        }
        for (int i = 0, size = dataIntList.Count; i < size; i++)
        {
            if (dataIntList[i] == null)    continue;
            if (dataIntList[i].Id == itemId)
            {
                oRMAccess.UpdateDataInt2(itemId, data);
                dataIntList.RemoveAt(i);
                break;
            }
            else if (dataIntList[i].Id > itemId)
            {
                oRMAccess.InsertDataInt2(itemId, data);
                break;
            }
        }
    }

    /// <summary>
    /// Same upsert as InsertAndUpdateInt, for string rows.
    /// </summary>
    void InsertAndUpdateStr(ref List<Tbl_Data_Str> dataStrList, int itemId, string data)
    {
        if (dataStrList == null || dataStrList.Count <= 0)
        {
            oRMAccess.InsertDataStr2(itemId, data);
            return;
        }
        for (int i = 0, size = dataStrList.Count; i < size; i++)
        {
            if (dataStrList[i] == null) continue;
            if (dataStrList[i].Id == itemId)
            {
                oRMAccess.UpdateDataStr2(itemId, data);
                dataStrList.RemoveAt(i);
                break;
            }
            else if (dataStrList[i].Id > itemId)
            {
                oRMAccess.InsertDataStr2(itemId, data);
                break;
            }
        }
    }

    public void Save()
    {
        Save(true);
    }

    public void Save(bool commitFlag)
	{
        if (oRMAccess == null || oRMAccess.dbManager == null) return;
        // Current rows are read before the transaction begins, to decide insert versus update for
        // each Id.
        List<Tbl_Data_Int> dataIntList = oRMAccess.GetDataInt();
        List<Tbl_Data_Str> dataStrList = oRMAccess.GetDataStr();
        // All writes go into one transaction, committed at the end.
        oRMAccess.dbManager.BeginTransaction();

        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.user_id,            instance.data.user_id);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.loginTotal,         instance.data.loginTotal);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.chancePoint,        instance.data.chancePoint);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.totalLoginDay,      instance.data.totalLoginDay);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.continueLoginTotal, instance.data.continueLoginTotal);
        // Booleans are stored inverted, 0 for true, matching Load.
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.muteFlag,           (instance.data.muteFlag) ? 0 : 1);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.notificationFlag,   (instance.data.notificationFlag) ? 0 : 1);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.addchance,          instance.data.addChance);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.diamondPoint,       instance.data.diamondPoint);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.level,              instance.data.level);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.playLockStage,      instance.data.playLockStage);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.incentiveParam,     instance.data.incentiveParam);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.stageClearTotal,    instance.data.stageClearTotal);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.stageGameOverTotal, instance.data.stageGameOverTotal);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.tapJoyPoints,       instance.data.tapJoyPoints);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.muteSEFlag,         (instance.data.muteSEFlag) ? 0 : 1);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.newUser,            instance.data.newUser);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.adUser,             instance.data.adUser);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.unityAdsDaily,      instance.data.unityAdsDaily);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.unityAdsHeartNum,   instance.data.unityAdsHeartNum);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.isPurchase,         instance.data.isPurchase);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.perfectNum,         instance.data.perfectNum);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.coinNum,            instance.data.coinNum);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.ballNum,            instance.data.ballNum);
        InsertAndUpdateInt(ref dataIntList, (int)tbl_data_int_index.laneNum,            instance.data.laneNum);

        InsertAndUpdateStr(ref dataStrList, (int)tbl_data_str_index.deviceId,            instance.data.deviceId);
        InsertAndUpdateStr(ref dataStrList, (int)tbl_data_str_index.userName,            instance.data.userName);
        // Numbers are stored with ToString and read back with Parse in Load.
        InsertAndUpdateStr(ref dataStrList, (int)tbl_data_str_index.playTime,            instance.data.playTime.ToString());
        InsertAndUpdateStr(ref dataStrList, (int)tbl_data_str_index.addChanceTimer,      instance.data.addChanceTimer.ToString());
        // logoutTime is taken from the clock at save time, not from data.
        InsertAndUpdateStr(ref dataStrList, (int)tbl_data_str_index.logoutTime,          System.DateTime.Now.Ticks.ToString());
        InsertAndUpdateStr(ref dataStrList, (int)tbl_data_str_index.resisteredId,        instance.data.resisteredId);

		oRMAccess.dbManager.Commit();
	}


    /// <summary>
    /// サーバ登録用
    /// </summary> 
    public void Commit()
    {
        ObveZa.Basic.Data.Serialize.Commit();
    }

	public void ScoreSave(int score)
	{
        oRMAccess.UpdateDataScore(score);
	}

	public List<Tbl_Score> GetScore()
	{
        return oRMAccess.GetDataScore();
	}
	
	public static readonly string dialogOkIdListKey = "dialog_ok_id_list_Key";
	public static readonly string dialogNoIdListKey = "dialog_no_id_list_Key";

    /// <summary>
    /// The key is the prefix plus the index, e.g. index 3 gives "dialog_ok_id_list_Key3"; true
    /// stores 1 and false stores 0.
    /// </summary>
    public void SaveDialogOkIdList(int index, bool flag)
    {
        if (!PlayerPrefs.HasKey(dialogOkIdListKey + index))
        {
            PlayerPrefs.SetInt(dialogOkIdListKey + index, 0);
        }
        PlayerPrefs.SetInt(dialogOkIdListKey + index, (flag == false)?0:1);
    }

    /// <summary>
    /// A missing key is created as 0, so an unknown index reads false; any stored value of 1 or
    /// more reads true.
    /// </summary>
    public bool GetDialogOkIdList(int index)
    {
        if (!PlayerPrefs.HasKey(dialogOkIdListKey + index))
        {
            PlayerPrefs.SetInt(dialogOkIdListKey + index, 0);
        }
        return (PlayerPrefs.GetInt(dialogOkIdListKey + index) < 1 ? false : true);
    }

    /// <summary>
    /// Increments the per-index counter, starting from 0 when the key is absent.
    /// </summary>
    public void SaveDialogNoIdList(int index)
    {
        PlayerPrefs.SetInt(dialogNoIdListKey + index, GetDialogNo(index)+1);
    }
    
    /// <summary>
    /// Becomes true once the counter reaches NoSumMax (5), i.e. after five SaveDialogNoIdList calls
    /// for that index.
    /// </summary>
    public bool GetDialogNoIdList(int index)
    {
        return (PlayerPrefs.GetInt(dialogNoIdListKey + index, 0) < NoSumMax ? false : true);
    }
    
    public int GetDialogNo(int index)
    {
        return PlayerPrefs.GetInt(dialogNoIdListKey + index, 0);
    }

    /// <summary>
    /// Sets Global.mono to this component and takes a first device id and country from the Android
    /// helpers; Load may replace the device id afterwards.
    /// </summary>
    void InitGlobal()
    {
        Global.mono = this;
        Global.deviceId = Cross.Android.InstallReferrer.LoadUserId();
	    Global.country = Cross.Android.UserData.CountryCode;

        Debug.Log("deviceId = " + Global.deviceId);
        Debug.Log("country = " + Global.country);
    }

    /// <summary>
    /// Does nothing before a SaveData has awoken; add is applied without clamping, so negative
    /// values subtract, and the result is saved at once.
    /// </summary>
    public static void AddChancePoint(int add)
    {
        if (instance == null) return;
        instance.data.chancePoint += add;
        instance.Save();
    }
}
