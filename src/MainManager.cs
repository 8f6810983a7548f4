/*
 * Keeps one persistent manager object that runs the game's shared services: background music and
 * sound effects, chance points that refill over real time, play-time tracking, and the server
 * round trips that load and save user progress, ads, incentive dialogs and referrer checks. Awake
 * claims the static instance. Start then runs the init steps in a fixed order, and Update advances
 * the timers every frame. Server calls go through JsonManager.Create and Start with success and
 * failure callbacks, so results such as adList, incentiveFlag and merged stage stars arrive later
 * and land in fields or in SaveData.instance. On pause or quit the manager records logout and play
 * time, sends status, and schedules a notification for when chance points will be full; on resume
 * it credits the time spent away. Two PlayerPrefs keys hold the language choice, which picks
 * sprite names and labels.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

using TapjoyUnity;

/// <summary>
/// Main manager.
/// </summary>
public class MainManager : MonoBehaviour {
	/// <summary>
	/// Each value's integer is used directly as an index into bgmList, so the order here must match
	/// the order of the AudioSources assigned to that list.
	/// </summary>
	public enum BgmType {
		BgmMap,
		BgmGame,
		BgmRevolution,
	}
	
	/// <summary>
	/// Values index soundList the same way; Max is a count used by StopSoundAll and has no sound of
	/// its own.
	/// </summary>
	public enum SoundType {
		BattleStart,
		BuyItem,
		Dialog,
		Effect,
		GetDiamond,
		HeartSound,
		RestTouchBonus,
		ReverseTitles,
		TouchSound,
		Gacha,
		Ballhitpin,		// ピンにぶつかったとき
		BallThrow,		// 玉が投げられたとき
		Max,
	}
	
	/// <summary>
	/// When true, an overwrite load in LoadUserStatusSuccess also deletes the user's items from the
	/// local database, not only the stage records.
	/// </summary>
	public bool catFlag = true;
	
	/// <summary>
	/// Cleared on the first frame FB.IsLoggedIn is seen, so the score post in Update happens once
	/// per lifetime of this instance.
	/// </summary>
	private bool facebookInit = true;

	/// <summary>
	/// PlayerPrefs key holding languageJapanese or languageEnglish for general text and sprites;
	/// InitPlayerPrefs seeds it from Global.country when it is missing.
	/// </summary>
	public static readonly string settingLanguageKey = "Setting_Language_Key";
	
	/// <summary>
	/// A separate key for button sprites and button labels, so buttons can use a different language
	/// from the rest of the screen.
	/// </summary>
	public static readonly string settingButtonLanguageKey = "Setting_Language_Button_Key";
	
	/// <summary>
	/// These two values double as row indices into spriteTable, spriteButtonTable and Parameters,
	/// so they must stay 0 and 1 in step with those arrays.
	/// </summary>
	public static readonly int languageJapanese = 0;
	
	public static readonly int languageEnglish = 1;
	
	public static bool sendTimePlayUnlockFlag;
	
	/// <summary>
	/// Set by InitInstance in Awake; sound and BGM methods read lists through instance rather than
	/// this, so the surviving copy's lists are used.
	/// </summary>
	public static MainManager instance {
		get;
		private set;
	}
	
	/// <summary>
	/// BGM用AudioSourceリスト
	/// </summary>
	public List<AudioSource> bgmList = new List<AudioSource>();
	
	/// <summary>
	/// SE用AudioSourceリスト
	/// </summary>
	public List<AudioSource> soundList = new List<AudioSource>();
	
	/// <summary>
	/// 流れているBGM
	/// </summary>
	public AudioSource bgm;
	
	/// <summary>
	/// Shown by OpenTapJoyMessage and hidden again by FinishTapJoyMessage.
	/// </summary>
	public GameObject tapJoyMessageObject;
	
	public MessageWindow tapJoyMessageWindow;
	
	public UILabel tapJoyMessageWindowTitle;
	
	#region faceBookによる変数
	/// <summary>
	/// Initialized in Start with a null argument, and only when it is assigned in the scene.
	/// </summary>
	[SerializeField]
	protected Cross.FacebookManager facebookManager;		// ツイート、フェイスブック
	#endregion
	
	/// <summary>
	/// PlayerPrefs key for the BGM's full volume; it is written only once, the first time either
	/// volume method finds a playing source.
	/// </summary>
	private string BGMVolumeSaveKeys = "BGMVolumeSaveKeys";
	
	/// <summary>
	/// Set by ApplicationQuit so SaveUserStatusFinish ignores server replies that arrive while the
	/// app is closing.
	/// </summary>
	private bool appEnd;
	
	/// <summary>
	/// Backing key for LoadUserStatusFirst; a missing key or 0 means the first server load has not
	/// completed yet.
	/// </summary>
	private const string loadUserStatusJewel12Key = "LoadUserStatusJewel12Key";
	
	private const long PlayNowTime = 259200000L;
	
	private const long MorePlayNowTime = 604800000L;
	
	/// <summary>
	/// Counts how many times the referrer interstitial was started; LoadAdReffereTypeSuccess reads
	/// it, compares it with 2 and increments it.
	/// </summary>
	public const string RewardOpenNumKey = "RewardOpenNumKey";

	/// <summary>
	/// Set inside LoadUserStatusSuccess whenever any server data was merged, which triggers
	/// SetLevelFromStar and a Save at the end of the merge.
	/// </summary>
	private bool save;
	
	/// <summary>
	/// Set by LoadDataForcing; the next successful load then wipes local stage data before merging,
	/// and finishes through InitDeleteFlg instead of InitData.
	/// </summary>
	private bool overwrite;

	/// <summary>
	/// Null until loadAdStatus succeeds, and GetAdFlag returns null until then.
	/// </summary>
	public AdList adList;

	/// <summary>
	/// user status
	/// </summary>
	[Serializable]
	public class UserStatus
	{
		/// <summary>
		/// Filled from the reply to UpdateUserStatus in SaveUserStatusFinish; user_id, deviceId,
		/// resistered_id and user_name are copied into SaveData by SaveUserData.
		/// </summary>
		public int user_id;
		public string deviceId;
		public string user_name;
		public string user_state01;
		public string user_state02;
		public string user_state03;
		public string user_state04;
		public string user_state05;
		public int user_state09;
		public string resistered_id;
		/// <summary>
		/// A value of 1 makes SaveUserStatusFinish reset local data and reload everything through
		/// LoadDataForcing.
		/// </summary>
		public int delete_flg;
		/// <summary>
		/// A value of 1 marks a new registration: a Register event is tracked and SaveData's
		/// newUser is set.
		/// </summary>
		public int isFirst;
		/// <summary>
		/// Copied into adUser only on a first registration, and only when it is positive.
		/// </summary>
		public int isSpAd;
		public bool status;
		public bool eof;
	}
	
	public class UserStatusItems
	{
		/// <summary>
		/// One decimal digit per normal stage, each digit being that stage's star count; merged
		/// into stageStars under chapter 0.
		/// </summary>
		public string userAchieve;
		/// <summary>
		/// Underscore-separated integers, one per item slot, applied in order by SetUserItems.
		/// </summary>
		public string userItems;
		/// <summary>
		/// Digit string for event stages, merged into eventStage1 under chapter 2.
		/// </summary>
		public string userEvent;
		/// <summary>
		/// Digit string for difficult stages, merged into difficult under chapter 1.
		/// </summary>
		public string userDifficult;
		/// <summary>
		/// LoadUserStatusSuccess merges nothing unless this is true.
		/// </summary>
		public bool status;
		public CatState[] userCats;
		public string[] c1Array;
		public int[] c2Array;
		public int[] c3Array;
		public int[] h1Array;
		public int[] b1Array;
		public int[] t1Array;
		public int[] f1Array;
		public int[] ct1Array;
		public int[] fd1Array;
		public int[] w1Array;
		public int[] wd1Array;
		public int[] m1Array;
		public int[] d1Array;
		public int[] to1Array;
		public int h1x;
		public int h1y;
		public int h1f;
		public int b1x;
		public int b1y;
		public int b1f;
		public int t1x;
		public int t1y;
		public int t1f;
		public int m1x;
		public int m1y;
		public int m1f;
		public int d1x;
		public int d1y;
		public int d1f;
		/// <summary>
		/// Must also be true: when it is false the handler returns at once and runs neither
		/// InitData nor InitDeleteFlg.
		/// </summary>
		public bool eof;
		
		public class CatState
		{
			public string name;
			public int st01;
			public int st02;
			public int st03;
			public int st04;
			public int st05;
			public int st06;
			public int st07;
			public int no;
			public int useFlag;
		}
	}
	
	/// <summary>
	/// Only three slots have names. UpdateCatStatus uses Max and Max + 1 to Max + 6 as further slot
	/// indices, which gives 3 + 7 = 10 fields per cat.
	/// </summary>
	public enum CatStatusType {
		Name,
		Stroke,
		Eat,
		Max,
	}
	
	/// <summary>
	/// 背面キー用
	/// </summary>
	[HideInInspector]
	public string backButtonNeutralUrl;

	/// <summary>
	/// 広告リスト
	/// </summary>
	[System.Serializable]
	public class AdList
	{		
		/// <summary>
		/// Array from the loadAdStatus reply; GetAdFlag scans it in order by id.
		/// </summary>
		public Ad[] adList;		// 広告リスト
		
		/// <summary>
		/// 広告
		/// </summary>
		[System.Serializable]
		public class Ad
		{
			public int id;				// アプリケーションID
			public int appearanceId;	// 表示位置
			public int percentage;		// 表示確率
			public int state01;			// 状態１
			public int state02;			// 状態２
			public int state03;			// 状態３
			public int state04;			// 状態４
			public int state05;			// 状態５
			public int state06;			// 状態６
			public string string01;		// 文字列１
			public string string02;		// 文字列２
		}
	}
	
	/// <summary>
	/// インセンティブ広告フラグ
	/// </summary>
	private IncentiveFlag incentiveFlag;
	
	/// <summary>
	///  インセンティブフラグ
	/// </summary>
	[Serializable]
	public class IncentiveFlag
	{
		/// <summary>
		/// インセンティブリスト
		/// </summary>
		public Attribute[] incentive_list;
		
		/// <summary>
		/// インセンティブ属性
		/// </summary>
		[Serializable]
		public class Attribute
		{
			public int id;					// 識別ID
			public int activeFlg;			// 利用フラグ
			public string startDatetime; 	// 開始日時
			public string endDatetime;		// 終了日時
			public int dispType;			// 表示種別
			public int intervalType;		// 表示間隔種別
			/// <summary>
			/// When positive, the dialog shows only on logins where loginTotal is a multiple of it;
			/// 3 shows on logins 3, 6 and 9.
			/// </summary>
			public int intervalVolume;		// 表示間隔回数
			public int stateCode;
			/// <summary>
			/// 2 hides the positive button and 1 hides the negative one, even when their texts are
			/// set.
			/// </summary>
			public int textCode; 				// テキストコード
			/// <summary>
			/// Only the value -1 turns on one-time handling. Such an entry is skipped once either
			/// button has been pressed, and its digit in incentiveParam is checked.
			/// </summary>
			public int isOneTimeOnly;		// ワンタイム設定
			public int incentiveType;		// 種別
			public int incentiveVolume;		// 一人当たりの獲得上限数
			public string title; 				// タイトル
			public string message; 				// 本文
			public string textOk; 				// はいボタン文
			public string textNg; 				// いいえボタン文
			public string imageName;		// store の画像名
			public string url;			// ゲットボタンが押された時の遷移先URL
		}
	}
	/// <summary>
	/// The display type of the most recent request, sent to the server as disp_type.
	/// </summary>
	int incentiveDispType;
	
	/// <summary>
	/// 表示種別ごとの表示済みフラグ
	/// </summary>
	private bool[] incentiveMessageEndFlags = new bool[(int)IncentiveParamsType.Max];
	
	/// <summary>
	/// 各広告表示間隔の中間部分
	/// </summary>
	public enum IncentiveParamsType
	{
		/// <summary>
		/// タイトルダイヤル
		/// </summary>
		TitleRate,
		/// <summary>
		/// ステージ開始
		/// </summary>
		StageStartRate,
		/// <summary>
		/// ステージ結果
		/// </summary>
		StageResultRate,
		/// <summary>
		/// バージョンチェック
		/// </summary>
		TitleVerCheck,
		/// <summary>
		/// 最大数
		/// </summary>
		Max
	}
	
	/// <summary>
	/// 表示中間確認タイマー
	/// </summary>
	private float dialogOpenTimer;
	
	/// <summary>
	/// 選択データのインデックス
	/// </summary>
	private int attributeIndex; 
	
	/// <summary>
	///  通知
	/// </summary>
	private readonly Cross.Android.Notification.Parameter[] Parameters = new Cross.Android.Notification.Parameter[] {
		//日本語
		new Cross.Android.Notification.Parameter(0, "体力が全回復したよ！", "スマートボウリング", "体力が全回復したよ!", 0),
		//英語
		new Cross.Android.Notification.Parameter(0, "Life was all recovered.", "Smart Bowling", "Life was all recovered.", 0),
	};
	
	/// <summary>
	/// android用広告プレハブ
	/// </summary>
	public Cross.Android.Ad.AdController referrerInterstitial;
	
	/// <summary>
	/// Set when the stored install referrer matches an entry in the server's list and fewer than 2
	/// earlier showings were counted; cleared when the interstitial reports failure.
	/// </summary>
	public bool adReferrerFlag;
	
	/// <summary>
	/// Set only by a true interstitial result, and cleared together with adReferrerFlag on a false
	/// one.
	/// </summary>
	public bool backbuttonAdFlag;
	
	/// <summary>
	/// One dialog serves both incentive offers and the version check; LoadIncentiveFlagSuccess
	/// fills its title, text and buttons before opening it.
	/// </summary>
	public MessageWindow informationDialog;
	
	public UILabel informationDialogTitle;
	
	/// <summary>
	/// Only one of these two gets onClickFlag true, chosen by whether the shown entry is a version
	/// check.
	/// </summary>
	public TouchMessage positiveMessage;
	
	public TouchMessage positiveMessageVerCheck;
	
	public GameObject informationDialogPositiveObject;
	
	public GameObject informationDialogNegativeObject;
	
	public UILabel informationDialogPositiveLabel;
	
	public UILabel informationDialogNegativeLabel;
	
	/// <summary>
	/// Captured once from the scene layout by InitInformationDailog and restored before each fill,
	/// because a one-button layout moves the remaining button to x = 0.
	/// </summary>
	public Vector3 positivePos;
	
	public Vector3 negativePos;
	
	/// <summary>
	/// The row is the language value (0 Japanese, 1 English), and each column holds the same sprite
	/// in both languages; ChangeSprite renames a sprite whose name matches the other row in the
	/// same column.
	/// </summary>
	private string[,] spriteTable = new string [,] {
		{"logo_30_jp"},
		{"logo_30"},
	};
	
	/// <summary>
	/// Same layout as spriteTable, with five columns for button sprites and texts.
	/// </summary>
	private string[,] spriteButtonTable = new string [,] {
		{"bt_pass_jp", "bt_put_out_jp", "tx_pass_jp", "tx_skip_jp", "login_bonus_tx_jp"},
		{"bt_pass_en", "bt_put_out_en", "tx_pass_en", "tx_skip_en", "login_bonus_tx"},
	};

	/// <summary>
	/// Unity calls Awake before Start, so the duplicate check happens before any of the init steps
	/// run.
	/// </summary>
	void Awake(){
		InitInstance();
	}
	
	// Use this for initialization
	void Start () {
		// BGM
		InitBGM();
		
		// チャンスポイント
		InitChancePoint();
		
		// プレイ時間
		InitPlayTime();
		
		// ユーザーステータスの読み込み
		InitUserStatus();
		
		// 広告
		InitAdvertisement();
		// Either checks the stored install referrer at once or subscribes to be called once it is
		// saved.
		InitReferrerAd();
		
		// Must run before the first OpenInformationDialog, because filling the dialog restores the
		// button positions captured here.
		InitInformationDailog();
		// Asks for the version-check entry first; if that entry does not qualify,
		// CheckLatestVersion follows up with a TitleRate request.
		OpenInformationDialog((int)IncentiveParamsType.TitleVerCheck);
		
		// プレイ１回目ならここで回数系の初期化処理終了
		InitFirstLogin();
		
		// ログイン
		InitUserLogin();
		
		InitStagePlayLockTimer();
		
		// The Facebook manager is optional in the scene.
		if (facebookManager != null) {
			facebookManager.Initialize(null);
		}
		
		// 通知クリア
		InitNotification();
		
		DiamondShop.LoadProductInfo();
	}
	
	// Update is called once per frame
	void Update () {
		// Advances the chance-point refill timer by frame time while points are below the cap.
		UpdateChancePoint();
		
		UpdatePlayTime();
		
		// Counts down dialogOpenTimer and opens the information dialog when it reaches zero.
		UpdateInformationDialog();
		
		// ステージロックプレイのタイマー更新
		UpdateStagePlayLockTimer();
		
		UpdateDisplayFillter();
		
		// 指定条件を満たしていたら再生
		UpdateSpecialAd();
		
		// fb ログインした時の処理
		if (FB.IsLoggedIn && facebookInit) {
			// Cleared before posting; the score sent is the number of entries in stageStars.
			facebookInit = false;
			// スコア送信
			Cross.FacebookManager.PostScore(SaveData.instance.data.stageStars.Count, null);
		}
		
		// Keeps the ads object active while DiamondShop.UnityAdsActive is set.
		UpdateUnityAdsManager();
	}
	
	// Update function が呼ばれた後にコールされる
	void LateUpdate () {
	}
	
	// 一定間隔でコールされる関数
	void FixedUpdate () {
	}
	
	void OnDestroy (){
	}
	
	// 有効かされたとき
	void OnEnable () {
	}
	
	// 無効になった時
	void OnDisable (){
    }
	
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name='pause'>
	/// Pause.
	/// </param>
	void OnApplicationPause (bool pause) {
		// The order matters: SaveUserLogin first folds session time into playTime and stamps
		// logoutTime, then status is sent, then the notification is scheduled from the current
		// points and timer.
		if (pause) {
			SaveUserLogin();
			
			// status
			SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);

			// alerm 
			SetNotification();
		}
		else {
			// On resume startTime restarts at the current time, so the next SaveUserLogin counts
			// only the time since. playTimeTotal is reloaded from the saved playTime, and
			// InitChancePoint credits the seconds spent since logoutTime.
			startTime = (int)Time.realtimeSinceStartup;
			InitPlayTime();
			InitChancePoint();
			
			// 通知
			InitNotification();
			
			// アクティブになったらタップジョイ残高チェック
			Tapjoy.GetCurrencyBalance();
		}
	}
	
	/// <summary>
	/// Raises the application focus event.
	/// </summary>
	/// <param name='focus'>
	/// Focus.
	/// </param>
	void OnApplicationFocus (bool focus) {
	}
	
	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	void OnApplicationQuit () {
	}
	
	#region initializer
	
	/// <summary>
	/// インスタンス初期化
	/// </summary>
	void InitInstance () {
		// A second copy deactivates itself so its Start and Update don't run before the deferred
		// Destroy. It returns without touching instance, so the first copy stays.
		if (instance != null) {
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	/// <summary>
	///  bgm初期化
	/// </summary>
	void InitBGM () {
		// Map music is the default at startup.
		SetBGM(BgmType.BgmMap);
	}

	#endregion
	
	/// <summary>
	/// BGM再生
	/// </summary>
	/// <param name='bgmType'>
	/// Bgm type.
	/// </param>
	public void SetBGM (BgmType bgmType) {
		// The enum value is the list index, so a type with no AudioSource assigned is silently
		// ignored.
		int index = (int)bgmType;
		if(index >= instance.bgmList.Count || index < 0 || instance.bgmList[index] == null) {
			return;
		}
		
		// Asking for the track that is already current does not restart it; only the volume is
		// reset.
		if(bgm != instance.bgmList[index]) {
			if(bgm != null) {
				bgm.Stop();
			}
			
			bgm = instance.bgmList[index];
			// When muted, the source still becomes current but is not played, and
			// SetNormalVolumeBGM then leaves it alone because it acts only on a playing source.
			if (!SaveData.instance.data.muteFlag){
				bgm.Play();
			}
		}
		
		SetNormalVolumeBGM();
	}
	
	/// <summary>
	/// Sets the playing BGM to a quarter of the stored full volume; a stored 0.8 gives 0.2.
	/// </summary>
	public void SetHalfVolumeBGM () {
		AudioSource source = bgm;
		if(source != null && source.isPlaying) {
			// Because the key is written only once, every later call scales from that first
			// recorded volume, so repeated calls never shrink it further.
			if(!PlayerPrefs.HasKey(BGMVolumeSaveKeys)) {
				PlayerPrefs.SetFloat(BGMVolumeSaveKeys, source.volume);
			}
			
			source.volume = PlayerPrefs.GetFloat(BGMVolumeSaveKeys, source.volume) / 4;
		}
	}
	
	/// <summary>
	/// Restores the stored full volume, again only when a source is playing.
	/// </summary>
	public void SetNormalVolumeBGM () {
		AudioSource source = bgm;
		if(source != null && source.isPlaying) {
			if(!PlayerPrefs.HasKey(BGMVolumeSaveKeys)) {
				PlayerPrefs.SetFloat(BGMVolumeSaveKeys, source.volume);
			}
			
			source.volume = PlayerPrefs.GetFloat(BGMVolumeSaveKeys, source.volume);
		}
	}
	
	/// <summary>
	/// bgm stays assigned after stopping, so a later SetBGM with the same type counts it as current
	/// and does not play it again.
	/// </summary>
	public void StopBGM () {
		AudioSource source = bgm;
		if(source != null && source.isPlaying) {
			source.Stop();
		}
	}
	
	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name='soundType'>
	/// Sound type.
	/// </param>
	public void PlaySound (SoundType soundType) {
		// Plays through the shared AudioSource of that type, so a new play restarts a sound that
		// is already running.
		int index = (int)soundType;
		
		if(!CheckSoundExist(index)) {
			return;
		}
		
		// Sounds are dropped while Time.timeScale is above 1.0.
		if(Time.timeScale > 1.0f) {
			return;
		}
		
		if (!SaveData.instance.data.muteSEFlag){
			instance.soundList[index].Play();
		}
	}
	
	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name='soundType'>
	/// Sound type.
	/// </param>
	public void PlayDelaydSound (SoundType soundType, float pitch, float delay) {
		int index = (int)soundType;
		
		if(!CheckSoundExist(index)) {
			return;
		}
		
		if (!SaveData.instance.data.muteSEFlag){
			// The pitch is set on the shared source and nothing here resets it, so later PlaySound
			// calls for the same type keep this pitch.
			instance.soundList[index].pitch = pitch;
			instance.soundList[index].PlayDelayed(delay);
		}
	}
	
	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name='soundType'>
	/// Sound type.
	/// </param>
	/// <param name='checkIsPlay'>
	/// Check is play.
	/// </param>
	public void PlaySound (SoundType soundType, bool checkIsPlay) {
		int index = (int)soundType;
		
		if(!CheckSoundExist(index)) {
			return;
		}
		
		// With checkIsPlay true, a sound that is already playing is left alone instead of
		// restarted.
		if(checkIsPlay && instance.soundList[index].isPlaying) {
			return;
		}
		
		if (!SaveData.instance.data.muteSEFlag){
			instance.soundList[index].Play();
		}
	}
	
	/// <summary>
	/// SEを止める
	/// </summary>
	/// <param name='soundType'>
	/// Sound type.
	/// </param>
	public void StopSound (SoundType soundType) {
		int index = (int)soundType;
		
		if(!CheckSoundExist(index)) {
			return;
		}
		
		// Stopping is also gated on muteSEFlag, so while SE is muted this call does nothing.
		if (!SaveData.instance.data.muteSEFlag){
			instance.soundList[index].Stop();
		}
	}
	
	/// <summary>
	/// SEを止める
	/// </summary>
	public void StopSoundAll () {
		// Walks every index below Max; indices past the end of soundList are turned away by
		// CheckSoundExist.
		for(int i = 0, max = (int)SoundType.Max ; i < max ; i++) {
			StopSound((SoundType)i);
		}
	}
	
	/// <summary>
	/// Rejects out-of-range indices and null slots, so callers can index soundList directly after a
	/// true result.
	/// </summary>
	private bool CheckSoundExist (int index) {
		if(index >= instance.soundList.Count || index < 0 || instance.soundList[index] == null) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>アプリ終了時の処理とかを書いた</summary>
	public void ApplicationQuit(){
		// Set first so that the reply to SaveUserStatus below is ignored by SaveUserStatusFinish.
		appEnd = true;
		// 終了時間を保存
		// ログアウトタイム記録
		SaveUserLogin();
		
		// ユーザー状態
		SaveUserStatus();
		
		// アラームを保存する
		SetNotification();
		
		
		// The save and status requests above are only started, and quitting does not wait for them
		// to finish.
		Application.Quit();
	}
	
	/// <summary>
	///  チャンスポイント初期化
	/// </summary>
	void InitChancePoint(){
		// sabun is the whole seconds since logoutTime, because the tick difference is divided as
		// integers; 125.7 s away gives 125. Zero or negative differences credit nothing.
		float sabun = ((System.DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / TimeSpan.TicksPerSecond);
		
		if (sabun > 0f){
			SaveData.instance.data.addChanceTimer -= sabun;
			// The credited seconds are used up, so a second call (the engine's resume at start,
			// then Start) credits only the time since.
			SaveData.instance.data.logoutTime += (long)sabun * TimeSpan.TicksPerSecond;
		}
		
		// Each full HeartRecoverNum interval becomes one point. With timer 10, sabun 130 and
		// HeartRecoverNum 60, the timer goes to -120, then -60 and 0 after two points, and the
		// next point is due right away.
		while(SaveData.instance.data.addChanceTimer < 0){
			// チャンスポイントが５以下の時だけ貯める
			if(SaveData.instance.data.chancePoint < (SaveData.chanceMax + SaveData.instance.data.addChance)){
				// ポイントがたまった時１加算
				SaveData.instance.data.chancePoint ++;
				
				// タイマーリセット
				SaveData.instance.data.addChanceTimer += DiamondShop.HeartRecoverNum;
			}else{
				// タイマーはリセットしておく。
				SaveData.instance.data.addChanceTimer = DiamondShop.HeartRecoverNum;
				// At the cap, leftover time is discarded and a full interval is set, so the next
				// refill starts fresh once a point is spent.
				break;
			}
		}
	}
	
	/// <summary>
	/// チャンスポイント更新
	/// </summary>
	void UpdateChancePoint(){
		// チャンスポイントが５以下の時だけ貯める
		if(SaveData.instance.data.chancePoint < (SaveData.chanceMax + SaveData.instance.data.addChance)){
			// タイマー
			SaveData.instance.data.addChanceTimer -= Time.deltaTime;
			
			// At most one point per frame; the timer restarts at a full interval rather than
			// carrying over the overshoot.
			if(SaveData.instance.data.addChanceTimer < 0){
				// ポイントがたまった時１加算
				SaveData.instance.data.chancePoint ++;
				
				// タイマーリセット
				SaveData.instance.data.addChanceTimer = DiamondShop.HeartRecoverNum;
			}
		}else{
			// タイマーはリセットしておく。
			SaveData.instance.data.addChanceTimer = DiamondShop.HeartRecoverNum;
		}
	}

	
	/// <summary>
	/// プレイ時間初期化
	/// </summary>
	void InitPlayTime(){
		// playTimeTotal restarts from the saved playTime, which SaveUserLogin has already
		// increased by the session seconds; Update then adds frame time on top.
		playTimeTotal = SaveData.instance.data.playTime;
	}
	
	/// <summary>
	/// プレイ時間更新
	/// </summary>
	void UpdatePlayTime(){
		playTimeTotal += Time.deltaTime;
	}
	
	/// <summary>
	/// プレイ時間合計参照
	/// </summary>
	/// <value>
	/// The play time total.
	/// </value>
	public double playTimeTotal { get; private set; }

	// ユーザーステータスの読み込みとユーザーステータスの保存は初期で１回だけ行えば良い
	// 上書きする事もあるので上書き用のものも用意しておく //
	// 消された時は新しくデータを生成して下さい
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="MainManager"/> 
	/// load user status first.
	/// </summary>
	/// <value>
	/// <c>true</c> if load user status first; otherwise, <c>false</c>.
	/// </value>
	public bool LoadUserStatusFirst {
		// A missing key reads as 0, so a fresh install counts as the first load.
		get{
			return PlayerPrefs.GetInt(loadUserStatusJewel12Key, 0) == 0;
		}
		set{
			// Inverted storage: true writes 0 and false writes 1.
			PlayerPrefs.SetInt(loadUserStatusJewel12Key, value ? 0 : 1);
		}
	}
	
	/// <summary>
	/// ユーザーステータス初期化
	/// </summary>
	public void InitUserStatus(){
		// ロード（初回のみ）
		if(LoadUserStatusFirst){
			// The first launch loads from the server, and that path ends in InitData, which clears
			// the flag and sends status. Later launches send status directly.
			LoadUserStatus();
		}
		else{
			// 必ずデータ保存をロギング
			SaveUserStatus();
		}
	}
	
	/// <summary>
	/// ユーザーステータスロード
	/// </summary>
	private void LoadUserStatus (){
		// Keyed by Global.deviceId; the reply goes to LoadUserStatusSuccess.
		Service.LoadUserStatusJewel12(LoadUserStatusSuccess, LoadUserStatusFailure, null, Global.deviceId);
	}
	
	/// <summary>
	/// Only logs. LoadUserStatusFirst stays true, so the load is retried next launch and
	/// SaveUserStatus sends nothing in the meantime.
	/// </summary>
	private void LoadUserStatusFailure(JsonOperation jo) {
		Debug.Log("ロード失敗");
	}
	
	private void LoadUserStatusSuccess(JsonOperation jo) {
		// Each later step reads fields of this parsed reply.
		UserStatusItems status = jo.GetJson<UserStatusItems>();
		
		// A false status skips the merge but still reaches the InitData or InitDeleteFlg step
		// below.
		if(status.status) {
			if(!status.eof) {
				return;
			}
			
			// Without the master database the merge is abandoned before InitData, so
			// LoadUserStatusFirst stays set.
			if (SaveData.instance.oRMAccessMst == null ||
				SaveData.instance.oRMAccessMst.dbManager == null){
					return;
			}
			
			save = false;
			
			// Local stage lists, items (when catFlag is set) and deviceId are cleared first, so
			// server values replace local ones instead of being max-merged with them.
			if(overwrite) {
				SaveData.instance.oRMAccess.DeleteStage();
				if (catFlag){
					SaveData.instance.oRMAccess.DeleteUserItem();
				}
				SaveData.instance.data.stageStars.Clear();
				SaveData.instance.stageStarsData.eventStage1.Clear();
				SaveData.instance.stageStarsData.difficult.Clear();
				SaveData.instance.data.deviceId = string.Empty;
				save = true;
			}
			// user achieve
			if (!string.IsNullOrEmpty(status.userAchieve)){
				// ユーザー報酬
				int star = 1;
				bool isSet = false;
				int chapter = 0;
				// Each character is one stage's stars, and a stage takes the server value only
				// when it has no local entry or fewer stars, so progress never goes down. Local
				// [3,1] with server "23" becomes [3,3], and StageSave runs only for stage 2.
				// Characters must be digits for int.Parse.
				for(int i = 0,max = status.userAchieve.Length ; i < max ; i++) {
					char c = status.userAchieve[i];
					star = int.Parse(c.ToString());
					isSet = false;
					if(SaveData.instance.data.stageStars.Count < i + 1) {
						SaveData.instance.data.stageStars.Add(star);
						isSet = true;
					}else if(SaveData.instance.data.stageStars[i] < star) {
						SaveData.instance.data.stageStars[i] = star;
						isSet = true;
					}
					
					if (isSet){
						// Normal stages use chapter 0, and stage numbers passed on are 1-based.
						SaveData.instance.StageSave(chapter, i+1, SaveData.instance.data.stageStars[i]);
					}
				}
				save = true;
			}
			// user event
			if (!string.IsNullOrEmpty(status.userEvent)){
				// Same max-merge as the normal stages, stored under chapter 2.
				int eventStage1Data = 1;
				bool isEventSet = false;
				int eventStage1Chapter = 2;
				for(int i = 0,  max = status.userEvent.Length ; i < max ; i++) {
					char c = status.userEvent[i];
					eventStage1Data = int.Parse(c.ToString());
					isEventSet = false;
					
					if(SaveData.instance.stageStarsData.eventStage1.Count < i + 1) {
						SaveData.instance.stageStarsData.eventStage1.Add(eventStage1Data);
						isEventSet = true;
					}
					else if(SaveData.instance.stageStarsData.eventStage1[i] < eventStage1Data) {
						SaveData.instance.stageStarsData.eventStage1[i] = eventStage1Data;
						isEventSet = true;
					}
					
					if (isEventSet){
						SaveData.instance.StageSave(eventStage1Chapter, i+1, SaveData.instance.stageStarsData.eventStage1[i]);
					}
				}
				save = true;
			}
			// user difficult
			if (!string.IsNullOrEmpty(status.userDifficult)){
				// Same max-merge again, stored under chapter 1.
				int difficultStar = 1;
				bool isDifficultSet = false;
				int difficultChapter = 1;
				for(int i = 0,  max = status.userDifficult.Length ; i < max ; i++) {
					difficultStar = int.Parse(status.userDifficult[i].ToString());
					isDifficultSet = false;
					
					if(SaveData.instance.stageStarsData.difficult.Count < i + 1) {
						SaveData.instance.stageStarsData.difficult.Add(difficultStar);
						isDifficultSet = true;
					}
					else if(SaveData.instance.stageStarsData.difficult[i] < difficultStar) {
						SaveData.instance.stageStarsData.difficult[i] = difficultStar;
						isDifficultSet = true;
					}
					
					if (isDifficultSet){
						SaveData.instance.StageSave(difficultChapter, i+1, SaveData.instance.stageStarsData.difficult[i]);
					}
				}
				save = true;
			}
			// user items
			if (!string.IsNullOrEmpty(status.userItems)){
				// Slot i gets the i-th number: "5_0_12" sets slot 0 to 5, slot 1 to 0 and slot 2
				// to 12.
				string[] array = status.userItems.Split('_');
				
				for(int i = 0 , max = array.Length ; i < max ; i++) {
					SaveData.instance.SetUserItems(i, int.Parse(array[i]));
				}
				save = true;
			}
			
			// The level is recomputed from the merged stars before the single save.
			if(save) {
				SaveData.instance.SetLevelFromStar(true);
				SaveData.instance.Save();
			}
		}
		
		// 一回デバイスIDを読み込んでる場合
		if(overwrite) {
			overwrite = false;
			InitDeleteFlg();
		}
		else{
			InitData();
		}
	}
	
	/// <summary>
	/// 初回のみ、DBにデータ登録
	/// </summary>
	private void InitData (){
		// This must come before the call below, because SaveUserStatus sends only when
		// LoadUserStatusFirst is false.
		LoadUserStatusFirst = false;
		
		// DB保存上書き
		SaveUserStatus();
	}
	
	/// <summary>
	/// UPDATE user_status.delete_flg
	/// </summary>
	private void InitDeleteFlg (){
		// デバイスIDが別のIDにあった場合は、過去のデータを消す
		Service.UpdateUserStatusDeleteFlg((jo)=>{
			// Runs only on success; the failure callback is null, so a failed update leaves
			// LoadUserStatusFirst true.
			InitData();
		}, null, null, Global.deviceId);
	}
	
	/// <summary>
	/// Uses the standard reply handlers, which copy account ids and may trigger a reset.
	/// </summary>
	public void SaveUserStatus() {
		SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);
	}
	
	/// <summary>
	/// ユーザーステータス保存
	/// </summary>
	/// <param name='success'>
	/// Success.
	/// </param>
	/// <param name='failure'>
	/// Failure.
	/// </param>
	public void SaveUserStatus(Action<JsonOperation> success, Action<JsonOperation> failure) {
		// Totals sent alongside the per-stage digit strings.
		int stageStarNum = WorldManager.getStageStarsNumAll();
		int eventStageStarNum = WorldManager.getStageStarsNum(WorldManager.Mode.Event1);
		// Debug users report zero total stars.
		if(WorldManager.DebugUser) {
			stageStarNum = 0;
		}
		
		// 初回ロードでなければ
		if (!LoadUserStatusFirst){
			// Sent only after the first load has completed. The last two values are -1 unless
			// updateUserOuchiInfo is set, and the stage strings come from SaveData's Join helpers.
			Service.UpdateUserStatus(success, failure, null, "1", 
			                         Global.deviceId, Global.country, 
			                         SaveData.instance.data.userName, SaveData.instance.data.stageStars.Count, 
			                         SaveData.instance.data.playTime, eventStageStarNum, stageStarNum, 
			                         SaveData.instance.data.level, SaveData.instance.data.tapJoyPoints, 
			                         0, SaveData.instance.data.diamondPoint, 0, SaveData.instance.JoinNormalStageStars(),
			                         SaveData.instance.JoinEventStageStars(), SaveData.instance.JoinDifficultStageStars(),
			                         SaveData.instance.JoinUserItems(), false, Utility.CountryCodeSim,
			                         !updateUserOuchiInfo ? -1 : SaveData.instance.oRMAccess.GetDataItemRandomOneId(ORMAccess.CategoryType.Cat, ORMAccess.UseFlagType.Cage1), 
			                         !updateUserOuchiInfo ? -1 : SaveData.instance.oRMAccess.GetDataItemOneId(ORMAccess.CategoryType.Bed, ORMAccess.UseFlagType.Cage1));
			
			// Cat data goes out as its own request after every status update.
			UpdateCatStatus();
		}
	}
	
	public void SaveUserStatusFinish(JsonOperation jo) {
		// Replies that arrive during quit are ignored.
		if(appEnd){
			return;
		}
		
		UserStatus status = jo.GetJson<UserStatus>();
		if (status != null) {
			// Only the reply to a new registration carries isFirst 1.
			if (status.isFirst == 1){
				GrowthPush.TrackEvent("Register");
				SaveData.instance.data.newUser = 1;
				
				// 広告
				if (status.isSpAd > 0){
					SaveData.instance.data.adUser = status.isSpAd;
				}
			}
			
			// Account fields are copied when no local deviceId exists or when it differs from the
			// server's.
			if (string.IsNullOrEmpty(SaveData.instance.data.deviceId) || SaveData.instance.data.deviceId != status.deviceId){
				// ユーザー関係だけ保存
				SaveUserData(status);
			}
			
			// A delete flag makes the server the source of truth: account fields are copied, then
			// a forced overwrite load runs.
			if (status.delete_flg == 1){
				// リゼットして最初からやり直す
				SaveUserData(status);
				LoadDataForcing();
			}
			
			// ID関係保存
			this.SaveDeviceId(status);
		}
	}
	
	//ユーザー情報を保存
	private void SaveUserData (UserStatus userStatus){
		// Global.deviceId is updated too, so every later request uses the server's id.
		SaveData.instance.data.user_id = userStatus.user_id;
		SaveData.instance.data.deviceId = userStatus.deviceId;
		SaveData.instance.data.resisteredId = userStatus.resistered_id;
		SaveData.instance.data.userName = userStatus.user_name;
		Global.deviceId = SaveData.instance.data.deviceId;
		SaveData.instance.Save();
	}
	
	/// <summary>
	/// IDをDBで保存
	/// </summary>
	private void SaveDeviceId(UserStatus userStatus) {
		// Inserts the id when the local table has none, replaces it when it differs, and leaves it
		// unchanged when it matches.
		string deviceId = SaveData.instance.oRMAccessDeviceId.GetDeviceId();
		if(string.IsNullOrEmpty(deviceId)) {
			// 初回ログインならDBにIDを登録する
			SaveData.instance.oRMAccessDeviceId.InsertDeviceId(userStatus.deviceId);
		}
		else if(deviceId != userStatus.deviceId) {
			// 引き継ぎデータがSQLiteと違うなら、SQLiteのデータを書き換える
			SaveData.instance.oRMAccessDeviceId.UpdateDeviceId(userStatus.deviceId);
		}
	}
	
	/// <summary>
	/// 強制的にゲームデータをロードする。
	/// </summary>
	public void LoadDataForcing(){
		// Setting the flag to true holds back status sends until InitData clears it again;
		// overwrite makes the merge replace local data.
		LoadUserStatusFirst = true;
		overwrite = true;
		LoadUserStatus();
		
		// Any scene other than Title and Start returns to Title so the reloaded data is used from
		// a clean state.
		if (UnityEngine.Application.loadedLevelName != "Title" &&
			UnityEngine.Application.loadedLevelName != "Start")
		{
			SceneManager2.instance.Load("Title");
		}
	}
	
	public void SaveUserStatusFailure(JsonOperation jo) {

	}
	
	/// <summary>
	/// Saves the cat status finish.
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void SaveCatStatusFinish (JsonOperation jo) {
	}
	
	/// <summary>
	/// Saves the cat status failure.
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void SaveCatStatusFailure (JsonOperation jo) {
	}
	
	/// <summary>
	/// Updates the cat status.
	/// </summary>
	private void UpdateCatStatus() {
		// ネコの情報
		List<Tbl_User_Item> catList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		string catName = string.Empty;
		
		if (catList != null && catList.Count > 0) {
			// Ten fields per cat: the three named slots plus seven more.
			int saveDataNum = (int)CatStatusType.Max + 7;
			string[] catStates = new string[saveDataNum];
			string saveData = string.Empty;
			for (int i = 0, max = catList.Count; i < max; i++) {
				if (catList[i] == null) {
					continue;
				}
				
				if (i != 0) {
					saveData += "&";
				}
				
				catName = catList[i].name;
				// The name goes through CheckIllegalReflect by reference, and its return value is
				// what gets stored and sent.
				catStates[(int)CatStatusType.Name] = UIInputCheckIllegal.CheckIllegalReflect(ref catName);
				catStates[(int)CatStatusType.Stroke] = catList[i].state01.ToString();
				catStates[(int)CatStatusType.Eat] = catList[i].state02.ToString();
				catStates[(int)CatStatusType.Max] = catList[i].state03.ToString();
				catStates[(int)CatStatusType.Max + 1] = catList[i].state04.ToString();
				catStates[(int)CatStatusType.Max + 2] = catList[i].state05.ToString();
				catStates[(int)CatStatusType.Max + 3] = catList[i].state06.ToString();
				catStates[(int)CatStatusType.Max + 4] = catList[i].state07.ToString();
				catStates[(int)CatStatusType.Max + 5] = catList[i].item_id.ToString();
				catStates[(int)CatStatusType.Max + 6] = catList[i].use_flag.ToString();
				for (int j = 0; j < saveDataNum; j++) {
					if (j == 0) {
						saveData += catStates[j];
					}
					else {
						saveData += "_" + catStates[j];
					}
				}
			}
			
			// Sent only when at least one cat exists. The body joins cats with '&', and each cat's
			// ten fields with '_' in the order name, state01 to state07, item_id, use_flag, for
			// example N_3_1_0_0_0_0_0_12_1.
			JsonOperation jo = JsonManager.Create("https://api.smartbowling.example/SmartBowling_2Web/rest/user/updateCatStatus3",
			                                      SaveCatStatusFinish, SaveCatStatusFailure,
			                                      null, "device_id", Global.deviceId,
			                                      "cat_state", saveData);
			jo.Start();
		}
	}
	
	#region advertisement
	/// <summary>
	/// 広告
	/// </summary>
	private void InitAdvertisement () {
		// Loaded once at start, keyed by device and country.
		JsonOperation jo = JsonManager.Create("https://api.smartbowling.example/SmartBowling_2Web/rest/user/loadAdStatus",
		                                      LoadAdvertisementFlagSuccess, LoadAdvertisementFlagFailure,
		                                      null,
		                                      "device_id", Global.deviceId,
		                                      "country_code", Global.country
		                                      );
		jo.Start();
	}
	
	//　成功時
	/// <summary>
	/// Loads the advertisement flag success.
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void LoadAdvertisementFlagSuccess(JsonOperation jo) {
		// Replaces the whole list with the latest reply.
		adList = jo.GetJson<AdList>();
	}

	/// <summary>
	/// Gets the ad flag.
	/// </summary>
	/// <returns>
	/// The ad flag.
	/// </returns>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	public AdList.Ad GetAdFlag (int id) {
		// Returns the first entry with a matching id, or null when the list is not loaded or the
		// id is absent.
		if (adList != null) {
			for (int i = 0; i < adList.adList.Length; i ++) {
				if (adList.adList[i].id == id) {
					return adList.adList[i];
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// 失敗時
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void LoadAdvertisementFlagFailure(JsonOperation jo) {
		
	}
	
	//ダイアログ出してURL読み込み
	private void AndroidBackButtonNeutral() {
		// Opens whatever backButtonNeutralUrl holds at the time of the call.
		Application.OpenURL(backButtonNeutralUrl);
	}
	#endregion
	
	#region ゲーム開始回数
	/// <summary>
	/// プレイ１回目ならここで回数系の初期化処理終了
	/// FB投稿回避
	/// </summary>
	private void InitFirstLogin() {
		// Its only effect is to clear NoLifeWindow.NoLifeFlag at startup.
		NoLifeWindow.NoLifeFlag = false;
	}
	
	/// <summary>
	/// 起動時間
	/// </summary>
	/// <value>
	/// The start time.
	/// </value>
	public int startTime { get; private set; }
	#endregion
	
	#region init functions
	/// <summary>
	/// ユーザーログイン記録初期化
	/// </summary>
	private void InitUserLogin() {
		// Increments once per Start; LoadIncentiveFlagSuccess uses it for the interval check.
		SaveData.instance.data.loginTotal++;
		
		// アプリケーション起動時間を記録
		startTime = (int)Time.realtimeSinceStartup;
		
		// Sends a login record straight away, so the first report carries almost no session time.
		SaveUserLogin();
	}
	/// <summary>
	/// ユーザーログイン記録
	/// </summary>
	private void SaveUserLogin() {
		// 足してく
		SaveData.instance.data.playTime += (int)Time.realtimeSinceStartup - startTime;
		
		// ログアウトタイム記録
		SaveData.instance.data.logoutTime = System.DateTime.Now.Ticks;
		// 一応セーブしておく
		SaveData.instance.Save();
		
		// ログイン情報を送る
		JsonOperation jo = JsonManager.Create("https://api.smartbowling.example/SmartBowling_2Web/rest/history/insertUserLogin",
		                                      SaveUserLoginSuccess, SaveUserLoginFailure,
		                                      null,
		                                      "device_id", Global.deviceId,
		                                      "total_playtime", ((int)Time.realtimeSinceStartup - startTime).ToString(),
		                                      "user_value01", SaveData.instance.loginStrokeNum.ToString(),
		                                      "user_value02", SaveData.instance.loginEatNum.ToString(),
		                                      "app_ver", "1"
		                                      );
		// The request carries the session length that was just added to playTime, plus the stroke
		// and eat counters; it is sent after the local save.
		jo.Start();
		
		// The counters are zeroed after being reported, so each report covers only activity since
		// the previous one.
		SaveData.instance.loginStrokeNum = 0;
		SaveData.instance.loginEatNum = 0;
	}
	
	/// <summary>
	///  成功時
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void SaveUserLoginSuccess(JsonOperation jo) {
	}
	
	/// <summary>
	/// 失敗時
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void SaveUserLoginFailure(JsonOperation jo) {
	}
	#endregion
	
	#region album DLC
	/// <summary>
	///  ダイアログのボタンの初期位置を記録する
	/// </summary>
	private void InitInformationDailog() {
		// Must run before any dialog fill, since the fills restore these positions.
		positivePos = informationDialogPositiveObject.transform.localPosition;
		negativePos = informationDialogNegativeObject.transform.localPosition;
	}
	/// <summary>
	///  ダイアログを開いた時の処理
	/// </summary>
	/// <param name='dispType'>
	///  表示種別
	/// </param>
	public void OpenInformationDialog(int dispType){
		Debug.Log ("OpenInformationDialog");
		
		// Each display type is requested at most once in the life of this instance. The flag is
		// set before the request, so a failed request is not retried.
		if(incentiveMessageEndFlags[dispType]){
			return;
		}
		
		incentiveMessageEndFlags[dispType] = true;
		
		// Kept in a field and sent as disp_type.
		incentiveDispType = dispType;
		
		JsonOperation jo = JsonManager.Create("https://api.smartbowling.example/SmartBowling_2Web/rest/user/loadIncentiveFlgResource",
		                                      LoadIncentiveFlagSuccess, LoadIncentiveFlagFailure,
		                                      null,
		                                      "device_id", Global.deviceId,
		                                      "country_code", Global.country.ToLower(),
		                                      "disp_type", incentiveDispType.ToString()
		                                      );
		jo.Start();
	}
	
	/// <summary>
	/// Updates the information dialog.
	/// </summary>
	private void UpdateInformationDialog () {
		// Nothing happens while the timer is zero or below; a positive value opens the dialog once
		// it runs out.
		if(dialogOpenTimer > 0f){
			dialogOpenTimer -= Time.deltaTime;
			if (dialogOpenTimer <= 0){
				informationDialog.Open();
			}
		}
	}
	
	/// <summary>
	/// Each return below that calls CheckLatestVersion lets a skipped version-check entry fall
	/// through to the TitleRate request.
	/// </summary>
	private void LoadIncentiveFlagSuccess(JsonOperation jo) {
		Debug.Log("LoadIncentiveFlagSuccess");
		// 広告を取得するためのJsonをロード
		
		incentiveFlag = jo.GetJson<IncentiveFlag>();
		
		
		// A missing or empty list ends silently, with no fallback request.
		if(incentiveFlag == null){
			return; 
		}
		if(incentiveFlag.incentive_list == null){
			return; 
		}
		if(incentiveFlag.incentive_list.Length <= 0){
			return;
		}
		
		
		// 複数存在する場合、有効な物を取得
		attributeIndex = -1;
		// The first entry with activeFlg 1 wins, and later active entries are ignored.
		for(int i = 0 ; i < incentiveFlag.incentive_list.Length ; i++){
			if(incentiveFlag.incentive_list[i].activeFlg == 1){
				attributeIndex = i;
				break;
			}
		}
		
		if(attributeIndex == -1){
			return;
		}
		
		IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list[attributeIndex];
		
		// This decides both which positive handler is armed and whether a skip chains to the
		// TitleRate request.
		bool verCheck = attribute.dispType == (int)IncentiveParamsType.TitleVerCheck;
		
		// 表示間隔指定回数と違うならば何もしない
		if(attribute.intervalVolume > 0){
			// With intervalVolume 3 and loginTotal 7, 7 % 3 = 1, so the entry is skipped this
			// time.
			if((SaveData.instance.data.loginTotal % attribute.intervalVolume) != 0){
				CheckLatestVersion(verCheck);
				return;
			}
		}
		
		#region ワンタイム追加.
		// A one-time entry is skipped after either button has been pressed for its id.
		if (attribute.isOneTimeOnly == -1){
			if (SaveData.instance.GetDialogOkIdList(attribute.id)){
				CheckLatestVersion(verCheck);
				return;
			}
			else if (SaveData.instance.GetDialogNoIdList(attribute.id)){
				CheckLatestVersion(verCheck);
				return;
			}
		}
		#endregion
		
		#region 広告視聴対応
		int digitIndex;
		int digitPlace;
		int i1;
		int incentiveParam;
		
		// The digit check runs only for non-version entries that are one-time.
		if (!verCheck){
			// 広告視聴回数
			incentiveParam = SaveData.instance.data.incentiveParam;
			// Ids of 0 or below give digitIndex < 0 and are not tracked in incentiveParam. Ids above 10
			// would need digitPlace = 10^10, which is beyond int range, so the scheme holds ids 1 to 10.
			digitIndex = attribute.id - 1;
			digitPlace = 1;
			if (attribute.isOneTimeOnly == -1 && digitIndex >= 0){
				for (i1 = 0 ; i1 < digitIndex ; i1++){
					digitPlace *= 10;
				}
				
				// Each incentive id owns one decimal digit of incentiveParam: id 1 is the units
				// digit, id 3 the hundreds digit (digitPlace = 100). A digit of 1 means the reward was
				// already taken. For example, incentiveParam 101 with id 3 gives 101 / 100 = 1,
				// and 1 % 10 = 1, so the dialog is skipped.
				if (incentiveParam >= digitPlace){
					incentiveParam /= digitPlace;
					if((incentiveParam % 10) == 1){
						CheckLatestVersion(verCheck);
						return;
					}
				}
			}
		}
		#endregion
		
		#region ダイアログ内容変更
		if (verCheck) {
			// Version entries are shown only when intervalType is above 34: 34 skips and 35 shows.
			if(34 >= attribute.intervalType) {
				CheckLatestVersion(verCheck);
				return;
			}
			positiveMessage.onClickFlag = false;
			positiveMessageVerCheck.onClickFlag = true;
		}
		else {
			// Other entries need intervalType below the collection count from GetCollectionNum;
			// with a count of 20, an intervalType of 20 skips.
			if (attribute.intervalType >= SaveData.instance.oRMAccess.GetCollectionNum()){
				CheckLatestVersion(verCheck);
				return;
			}
			positiveMessage.onClickFlag = true;
			positiveMessageVerCheck.onClickFlag = false;
		}
		
		// Positions are restored before the button checks, because an earlier one-button layout
		// may have moved a button to x = 0.
		informationDialogTitle.text = attribute.title;
		informationDialog.text = attribute.message;
		informationDialogPositiveObject.transform.localPosition = positivePos;
		informationDialogNegativeObject.transform.localPosition = negativePos;
		// With no OK text or textCode 2, only the negative button shows, centred at x = 0.
		if (string.IsNullOrEmpty(attribute.textOk) || attribute.textCode == 2) {
			informationDialogPositiveObject.SetActive(false);
			Vector3 vec = informationDialogNegativeObject.transform.localPosition;
			vec.x = 0;
			informationDialogNegativeObject.transform.localPosition = vec;
		}
		else {
			informationDialogPositiveObject.SetActive(true);
			informationDialogPositiveLabel.text = attribute.textOk;
		}
		// The mirror case: with no NG text or textCode 1, only the positive button shows, centred.
		if (string.IsNullOrEmpty(attribute.textNg) || attribute.textCode == 1) {
			informationDialogNegativeObject.SetActive(false);
			Vector3 vec = informationDialogPositiveObject.transform.localPosition;
			vec.x = 0;
			informationDialogPositiveObject.transform.localPosition = vec;
		}
		else {
			informationDialogNegativeObject.SetActive(true);
			informationDialogNegativeLabel.text = attribute.textNg;
		}
		#endregion
		// Repeats both hide tests, so the dialog opens only when at least one button stayed
		// visible.
		if ((!string.IsNullOrEmpty(attribute.textOk) && attribute.textCode != 2)|| (!string.IsNullOrEmpty(attribute.textNg) && attribute.textCode != 1)) {
			informationDialog.Open();
		}
	}
	
	/// <summary>
	///  インセンティブフラグ失敗
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void LoadIncentiveFlagFailure(JsonOperation jo) {
		// Only logs; unlike a skipped entry, a failure does not lead to the TitleRate request.
		Debug.Log("LoadIncentiveFlagFailure");
		jo.DebugLog();
	}
	
	/// <summary>
	///  インセンティブフラグ失敗時のバージョンチェック
	/// </summary>
	/// <remarks>
	/// 指定回数ごとに開く処理だけをおこなう
	/// </remarks>
	/// <param name='verCheck'>
	///  バージョンチェックかどうか
	/// </param>
	private void CheckLatestVersion(bool verCheck) {
		// Only a skipped version check leads on to a TitleRate request; the per-type flag in
		// OpenInformationDialog stops this chain from repeating.
		if(!verCheck){
			return;
		}

		OpenInformationDialog((int)IncentiveParamsType.TitleRate);
	}
	
	/// <summary>
	/// ポジティブボタンが押されたとき
	/// </summary>
	private void InformationDialogPositive(){
		// Uses the entry chosen by the last successful LoadIncentiveFlagSuccess.
		IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list[attributeIndex];
		
		if(attribute.isOneTimeOnly == -1){
			// Recorded so a one-time entry is not offered again.
			SaveData.instance.SaveDialogOkIdList(attribute.id, true);
		}
		
		// 広告視聴回数
		int incentiveParam = SaveData.instance.data.incentiveParam;
		// Same digit layout as the check in LoadIncentiveFlagSuccess, but here the digit is marked
		// for every entry with a positive id, one-time or not.
		int digitIndex = attribute.id - 1;
		int digitPlace = 1;
		
		if (digitIndex >= 0){
			for (int i = 0 ; i < digitIndex ; i++){
				digitPlace *= 10;
			}
			
			// If incentiveParam is below digitPlace, this id's digit is still 0. Either way digitPlace is added
			// once, so the digit only goes from 0 to 1 and never carries into the next id's digit.
			if (incentiveParam >= digitPlace){
				incentiveParam /= digitPlace;
				if((incentiveParam % 10) == 0){
					SaveData.instance.data.incentiveParam += digitPlace;
				}
			}
			else{
				SaveData.instance.data.incentiveParam += digitPlace;
			}
		}
		
		// Only types 3 and 21 grant a reward here; any other type grants nothing.
		switch (attribute.incentiveType)
		{
		case 3:		// チャンスポイント
			SaveData.instance.data.chancePoint += attribute.incentiveVolume;
			break;
		case 21:	// ダイヤ
			SaveData.instance.data.diamondPoint += attribute.incentiveVolume;
			break;
		}
		
		// The URL opens after the reward has been added.
		Application.OpenURL(attribute.url);
	}
	
	/// <summary>
	/// ニュートロールボタンが押された時
	/// </summary>
	private void InformationDialogNeutral(){
	}
	
	/// <summary>
	/// ネガティブボタンが押されたとき
	/// </summary>
	private void InformationDialogNegative(){
		// Only one-time entries record the refusal; other entries leave no trace.
		IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list[attributeIndex];
		
		if(attribute.isOneTimeOnly == -1){
			SaveData.instance.SaveDialogNoIdList(attribute.id);
		}
	}
	#endregion
	
	#region 通知
	/// <summary>
	/// 通知
	/// </summary>
	private void SetNotification(){
		// 通知を指定しない時点でする
		if(Parameters == null && Parameters.Length <= 0){
			return;
		}
		
		//日本語
		Cross.Android.Notification.Parameter parameter = Parameters[MainManager.languageJapanese];
		
		// The English parameters are used whenever the main language setting is not Japanese.
		if(!instance.GetLanguageIsJapanese(false) && Parameters.Length >= 1) {
			//英語
			parameter = Parameters[MainManager.languageEnglish];
		}
		
		// 通知をオフってないとき、ライフが全回復していないとき通知を設定します。
		if(parameter != null && SaveData.instance.data.notificationFlag == false && SaveData.instance.data.chancePoint < (SaveData.chanceMax + SaveData.instance.data.addChance)){
			// Seconds until full: the points still missing, minus the one already refilling, times
			// the interval, plus the time left on the current timer. With a cap of 5, 2 points,
			// interval 600 and timer 120, that is 2 × 600 + 120 = 1320 s, scheduled as 1320000 ms.
			float secondsToFull = (SaveData.chanceMax + SaveData.instance.data.addChance) - SaveData.instance.data.chancePoint - 1f;
			secondsToFull *= DiamondShop.HeartRecoverNum;
			secondsToFull += SaveData.instance.data.addChanceTimer;
			long delayMs = (long)(secondsToFull * 1000f);
			
			// ライフが全回復するまでの時間分の通知をさせる
			Cross.Android.Notification.SetNotificationSchedule (parameter.id, parameter.ticker, parameter.title, parameter.text, delayMs);
		}
	}
	
	/// <summary>
	/// 通知クリア
	/// </summary>
	private void InitNotification () {
		//通知済みの物をクリアする
		Cross.Android.Notification.CancelNotificationAll();
		// 予定を１つづつキャンセルします
		for(int i = 0 , max = Parameters.Length ; i < max ; i++){
			// Cancels schedule ids 0 to Parameters.Length - 1; both entries use id 0, so the
			// scheduled notification is covered.
			Cross.Android.Notification.CancelNotificationSchedule (i);
		}
	}

	#endregion
	#region sns投稿
	/// <summary>
	/// ツイッター
	/// </summary>
	private void OpenTwitter () {

	}
	#endregion
	#region 言語設定
	/// <summary>
	/// 言語設定の初期化
	/// </summary>
	private void InitPlayerPrefs () {
		// Each key is seeded only when missing: country "JP" gives Japanese and anything else
		// English, and a stored choice is never overwritten here.
		if(!PlayerPrefs.HasKey(settingLanguageKey)) {
			if (Global.country == "JP"){
				PlayerPrefs.SetInt(settingLanguageKey, languageJapanese);
			}else{
				PlayerPrefs.SetInt(settingLanguageKey, languageEnglish);
			}
		}
		
		// The button key is seeded independently by the same rule.
		if(!PlayerPrefs.HasKey(settingButtonLanguageKey)) {
			if (Global.country == "JP"){
				PlayerPrefs.SetInt(settingButtonLanguageKey, languageJapanese);
			}else{
				PlayerPrefs.SetInt(settingButtonLanguageKey, languageEnglish);
			}
		}
	}
	
	/// <summary>
	/// マスターに記録された言語フラグによってスプライトの画像を切り替え
	/// </summary>
	public void AllSpriteTranslationInit () {
		// The main key drives spriteTable and the button key drives spriteButtonTable, so the two
		// can end up in different languages.
		InitPlayerPrefs();
		
		if(PlayerPrefs.GetInt(settingLanguageKey) == languageJapanese) {
			AllSpriteTranslationJapanese(false);
		}
		else {
			AllSpriteTranslationEnglish(false);
		}
		
		if(PlayerPrefs.GetInt(settingButtonLanguageKey) == languageJapanese) {
			AllSpriteTranslationJapanese(true);
		}
		else {
			AllSpriteTranslationEnglish(true);
		}
	}
	/// <summary>
	/// Only ensures the keys exist; it swaps sprites to Japanese without changing the stored
	/// setting.
	/// </summary>
	public void AllSpriteTranslationJapanese (bool buttonFlag = false) {
		InitPlayerPrefs();
		CheckAndChangeSpriteTable(languageJapanese, buttonFlag);
	}
	/// <summary>
	/// Same as the Japanese variant, targeting the English row.
	/// </summary>
	public void AllSpriteTranslationEnglish (bool buttonFlag = false) {
		InitPlayerPrefs();
		CheckAndChangeSpriteTable(languageEnglish, buttonFlag);
	}
	private void CheckAndChangeSpriteTable(int language, bool buttonFlag) {
		// FindObjectsOfTypeAll also returns inactive objects, so hidden UI is switched too.
		UISprite[] spriteList = Resources.FindObjectsOfTypeAll(typeof(UISprite)) as UISprite[];
		if(spriteList == null || spriteList.Length <= 0) {
			return;
		}
		
		if(buttonFlag) {
			ChangeSprite(spriteList, spriteButtonTable, language);
		}
		else {
			ChangeSprite(spriteList, spriteTable, language);
		}
	}
	private void ChangeSprite(UISprite[] spriteList, string[,] table, int language) {
		if(spriteList == null || spriteList.Length <= 0) {
			return;
		}
		
		// Only sprites currently showing the other language's name are renamed: switching to
		// English turns "bt_pass_jp" into "bt_pass_en", while names not in the table are left as
		// they are.
		int otherLanguage;
		if(language == languageEnglish) {
			otherLanguage = languageJapanese;
		}
		else {
			otherLanguage = languageEnglish;
		}
		
		for(int i = 0 ; i < spriteList.Length ; i++) {
			if(spriteList[i] == null) {
				continue;
			}

		
			// The first matching column wins for each sprite.
			for(int j = 0 ; j < table.GetLength(1) ; j++) {
				if(spriteList[i].spriteName == table[otherLanguage, j]) {
					spriteList[i].spriteName = table[language, j];
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// A missing key reads as 0, which equals languageJapanese, so an unset language counts as
	/// Japanese.
	/// </summary>
	public bool GetLanguageIsJapanese (bool buttonCheckFlag = false) {
		if(buttonCheckFlag) {
			if(PlayerPrefs.GetInt(settingButtonLanguageKey) == MainManager.languageJapanese) {
				return true;
			}
		}
		else {
			if(PlayerPrefs.GetInt(settingLanguageKey) == MainManager.languageJapanese) {
				return true;
			}
		}
		return false;
	}
	
	public string GetFacebookButtonLabel () {
		if(GetLanguageIsJapanese(true)) {
			return "無料";
		}
		else {
			return "Free";
		}
	}
	
	public string GetTweetButtonLabel () {
		if(GetLanguageIsJapanese(true)) {
			return "つぶやく";
		}
		else {
			return "Tweet";
		}
	}
	
	/// <summary>
	/// Same checks as GetLanguageIsJapanese, callable without an instance.
	/// </summary>
	public static bool Japanese (bool buttonCheckFlag = false) {
		if(buttonCheckFlag) {
			if(PlayerPrefs.GetInt(settingButtonLanguageKey) == MainManager.languageJapanese) {
				return true;
			}
		}
		else {
			if(PlayerPrefs.GetInt(settingLanguageKey) == MainManager.languageJapanese) {
				return true;
			}
		}
		return false;
	}
	#endregion
	
	#region ステージプレイ期間制限
	
	/// <summary>
	/// ステージプレイ期間制限の初期化
	/// </summary>
	private void InitStagePlayLockTimer () {
	}
	
	/// <summary>
	/// ステージプレイ期間制限の更新
	/// </summary>
	private void UpdateStagePlayLockTimer () {
	}
	#endregion
	
	/// <summary>
	/// 終了処理
	/// </summary>
	public void Finish() {
		// Same path as ApplicationQuit.
		ApplicationQuit();
	}
	
	#region TapJoy
	public void OpenTapJoyMessage (int tapPoints) {
		tapJoyMessageObject.SetActive(true);

		// The title follows the main language setting, and the count shows as "x" plus the points,
		// so 50 gives "x50".
		tapJoyMessageWindowTitle.text = GetLanguageIsJapanese(false) ? "ジュエルをゲットしました！" : "You got Jewel!";
		tapJoyMessageWindow.text = "x" + tapPoints;
		tapJoyMessageWindow.openFlag = true;
	}
	
	public void FinishTapJoyMessage () {
		tapJoyMessageObject.SetActive(false);
	}
	#endregion

	#region 広告表示確認
	/// <summary>
	/// 宣伝元確認
	/// </summary>
	private void InitReferrerAd () {
		// LoadType returns -1 while no referrer is stored yet. Unsubscribing before subscribing
		// keeps repeated calls from registering the handler twice.
		int type = Cross.Android.InstallReferrer.LoadType();
		
		if(type != -1) {
			LoadAdReffereType(type);
		}
		else {
			Cross.Android.InstallReferrer.SaveEvent -= LoadAdReffereType;
			Cross.Android.InstallReferrer.SaveEvent += LoadAdReffereType;
		}
	}
	
	/// <summary>
	/// The argument is not sent; the request carries only the device id, and the match is made
	/// later against InstallReferrer.ReferrerType.
	/// </summary>
	private void LoadAdReffereType(int referrerType) {
		JsonOperation jo = JsonManager.Create("https://api.smartbowling.example/SmartBowling_2Web/rest/referrer/loadAdReferrerType",
		                                      LoadAdReffereTypeSuccess, LoadAdReffereTypeFailure,
		                                      null,
		                                      "device_id", Global.deviceId
		                                      );
		jo.Start();
	}
	
	/// <summary>
	/// Ad reffere type.
	/// </summary>
	[Serializable]
	public class AdReferrerType
	{
		/// <summary>
		/// The referrer type list.
		/// </summary>
		public ReferrerTypeList[] referrerTypeList;
		
		/// <summary>
		/// Referrer type.
		/// </summary>
		[Serializable]
		public class ReferrerTypeList
		{
			public int referrerType;
		}
	}
	
	/// <summary>
	/// Loads the ad reffere type success.
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void LoadAdReffereTypeSuccess(JsonOperation jo) {
		// 広告を取得するためのJsonをロード
		AdReferrerType referrerType = jo.GetJson<AdReferrerType>();
		
		// Unsubscribes and resets the stored type on every successful reply, even an empty one, so
		// each stored referrer is checked only once.
		Cross.Android.InstallReferrer.SaveEvent -= LoadAdReffereType;
		Cross.Android.InstallReferrer.ResetType();
		
		if(referrerType == null || referrerType.referrerTypeList == null || referrerType.referrerTypeList.Length <= 0){
			return;
		}
		
		// On the first match the flag is set, then cleared again if the stored count is already 2
		// or more; the count grows and the interstitial plays either way. Counts 0 and 1 leave the
		// flag true, and 2 clears it.
		for(int i = 0, max = referrerType.referrerTypeList.Length; i < max; i++) {
			if(Cross.Android.InstallReferrer.ReferrerType == referrerType.referrerTypeList[i].referrerType) {
				adReferrerFlag = true;
				
				int referrerOpenNum = PlayerPrefs.GetInt(RewardOpenNumKey, 0);
				
				if(referrerOpenNum >= 2) {
					adReferrerFlag = false;
				}
				
				referrerOpenNum++;
				
				PlayerPrefs.SetInt(RewardOpenNumKey, referrerOpenNum);
				
				referrerInterstitial.gameObject.SetActive(true);
				// A true result sets backbuttonAdFlag; a false one clears both flags through
				// ReferrerInterstitialResult.
				referrerInterstitial.Play((result) => {
					if(result) {
						backbuttonAdFlag = result;
					}
					ReferrerInterstitialResult(result);
				});
				
				break;
			}
		}
	}
	
	/// <summary>
	/// A true result leaves both flags as they are.
	/// </summary>
	public void ReferrerInterstitialResult(bool result) {
		if(!result){
			adReferrerFlag = false;
			backbuttonAdFlag = false;
		}
	}
	
	/// <summary>
	/// Insert the reffere type success.
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void InsertReffereTypeSuccses(JsonOperation jo) {
	}
	
	/// <summary>
	/// Insert the reffere type failure.
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void InsertReffereTypeFailure(JsonOperation jo) {
	}
	
	/// <summary>
	/// Load the ad reffere type failure.
	/// </summary>
	/// <param name='jo'>
	/// Jo.
	/// </param>
	private void LoadAdReffereTypeFailure(JsonOperation jo) {
	}
	#endregion
	
	/// <summary>
	/// ゲームオブジェクトのアクティブステートを切り替える
	/// 制限時間あり
	/// </summary>
	public bool DisplayFillter {
		// Setter only: true shows the filter and starts a DisplayFillterTime countdown, false
		// hides it and stops the countdown. Nothing happens if no filter object is assigned.
		set {
			if(displayFillter == null) {
				return;
			}
			
			displayFillter.SetActive(value);
			
			if(value) {
				displayFillterTimer = DisplayFillterTime;
			}
			else {
				displayFillterTimer = 0f;
			}
		}
	}
	
	private float displayFillterTimer;
	
	private const float DisplayFillterTime = 3f;
	
	[SerializeField]
	GameObject displayFillter;
	
	/// <summary>
	/// DisplayFillterの終了処理
	/// </summary>
	private void UpdateDisplayFillter() {
		// When the countdown crosses zero, the setter hides the filter, so it never stays up
		// longer than DisplayFillterTime.
		if(displayFillterTimer > 0f) {
			displayFillterTimer -= Time.deltaTime;
			
			if(displayFillterTimer <= 0f) {
				DisplayFillter = false;
			}
		}
	}
	
	#region Unity広告
	/// <summary>
	/// 広告再生フラグ
	/// </summary>
	[SerializeField]
	Cross.Android.Ad.AdController specialAd;
	private bool specialAdPlay;
	
	/// <summary>
	/// Plaies the special ad.
	/// </summary>
	public void PlaySpecialAd (Cross.AdSetting adSetting) {
		// Only records the request and setting; UpdateSpecialAd plays it on the first frame the ad
		// manager reports loaded.
		specialAdPlay = true;
		specialAd.adSetting = adSetting;
	}
	public void PlaySpecialAd (int index) {
		// Casts the index to the AdSetting enum.
		PlaySpecialAd((Cross.AdSetting)index);
	}
	
	/// <summary>
	/// 広告
	/// </summary>
	private void UpdateSpecialAd () {
		// 広告読み込まれてなければおけーり
		if(!Cross.Android.Ad.AdManager.IsLoaded || specialAd == null || !specialAdPlay) {
			return;
		}
		
		// Cleared before Play, so each request plays once; while ads are not loaded the request
		// stays pending.
		specialAdPlay = false;
		
		specialAd.Play();
	}
	#endregion
	
	/// <summary>
	/// ユーザー状態を保存
	/// </summary>
	public bool updateUserOuchiInfo;
	public FacebookInviteManager facebookInviteManager;

	/// <summary>
	/// One-shot: sends only when the flag is set, and clears it. Because SaveUserStatus reads the
	/// same flag, a status save after this call sends -1 for its cat and bed ids.
	/// </summary>
	public void UpdateUserOuchiInfo () {
		if(!updateUserOuchiInfo) {
			return;
		}
		
		updateUserOuchiInfo = false;		
		
		List<string> queryList = new List<string>();
		queryList.Add("device_id");
		queryList.Add(Global.deviceId);
		
		string queryCat = string.Empty;
		// Fifteen cat slots. Each cat with use_flag 0 writes item_id and state04 and takes one
		// slot, and the rest are padded with -1_-1. Two such cats give their four numbers followed
		// by 13 pairs of -1. With more than 15, all are sent and no padding is added.
		int catMax = 15;
		for (int i = 0, max = SaveData.instance.tbl_user_catList.Count; i < max; i++) {
			if (SaveData.instance.tbl_user_catList[i] == null) {
				continue;
			}
			
			if (SaveData.instance.tbl_user_catList[i].use_flag == 0) {
				if (!string.IsNullOrEmpty(queryCat)) {
					queryCat += "_";
				}
				
				queryCat += SaveData.instance.tbl_user_catList[i].item_id + "_" + SaveData.instance.tbl_user_catList[i].state04;
				catMax -= 1;
			}
		}
		for (int i = 0; i < catMax; i++) {
			if (!string.IsNullOrEmpty(queryCat)) {
				queryCat += "_";
			}
			queryCat += "-1_-1";
		}
		queryList.Add("cats");
		queryList.Add(queryCat);
		
		// Each key gets one category's value from SetUseFurnitureData; true adds two position
		// fields.
		queryList.Add("bowl");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.Bowl, true));
		queryList.Add("curtain");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.BackGround, false));
		queryList.Add("dangle");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.Toy, true));
		queryList.Add("floor");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.Ground, false));
		queryList.Add("food");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.Food, false));
		queryList.Add("house");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.Bed, true));
		queryList.Add("mat");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.Hurdle, true));
		queryList.Add("toy");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.BackGround, false));
		queryList.Add("trimmer");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.Pool, true));
		queryList.Add("wall");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.BackGround, false));
		queryList.Add("window");
		queryList.Add(SetUseFurnitureData(ORMAccess.CategoryType.Fence, false));
		
		// Both callbacks are null, so the outcome is not handled.
		JsonOperation jo = JsonManager.Create("https://api.smartbowling.example/SmartBowling_2Web/rest/friend/updateUserOuchiInfo",
		                                      null, null,
		                                      null,
		                                      queryList.ToArray()
		                                      );
		jo.Start();
	}
	
	/// <summary>
	/// Sets the use furniture data.
	/// </summary>
	/// <returns>
	/// The use furniture data.
	/// </returns>
	/// <param name='category'>
	/// Category.
	/// </param>
	/// <param name='posSave'>
	/// Position save.
	/// </param>
	private string SetUseFurnitureData (ORMAccess.CategoryType category, bool posSave) {
		// Only the first non-null item of the category in Cage1 counts. Item 12 with state05
		// nonzero, state01 3 and state02 -4 gives "12_3_-4". With state05 0 it gives
		// "12_-9999_-9999", and with no item "-1", plus "_-9999_-9999" when posSave is true.
		string query = string.Empty;
		bool use = false;
		List<Tbl_User_Item> dataItemList = SaveData.instance.oRMAccess.GetDataItemList(category, ORMAccess.UseFlagType.Cage1);
		for (int i = 0, max = dataItemList.Count; i < max; i++) {
			if (dataItemList[i] == null) {
				continue;
			}
			
			query += dataItemList[i].item_id;
			
			if (posSave) {
				if (dataItemList[i].state05 == 0) {
					query += "_-9999";
					query += "_-9999";
				}
				else {
					query += "_" + dataItemList[i].state01;
					query += "_" + dataItemList[i].state02;
				}
			}
			
			use = true;
			
			break;
		}
		
		if (!use) {
			query += "-1";
			if (posSave) {
				query += "_-9999_-9999";
			}
		}
		
		return query;
	}
	
	public UnityAdsManager unityAdsManager;

	private void UpdateUnityAdsManager () {
		// Checked every frame, so the ads object is reactivated whenever something disables it
		// while ads are enabled.
		if(!DiamondShop.UnityAdsActive) {
			return;
		}

		SetUnityAdsManager();
	}

	public void SetUnityAdsManager () {
		// ユニティ広報が非アクティブだったらアクティブにする
		if(unityAdsManager != null && !unityAdsManager.gameObject.activeSelf) {
			unityAdsManager.gameObject.SetActive(true);
		}
	}

	[SerializeField]
	BannerAdCheck bannerAdCheck;
	
	public void SetBannerAdCheck () {
		// Forwards to BannerAdCheck.Set only when one is assigned.
		if(bannerAdCheck == null) {
			return;
		}
		
		bannerAdCheck.Set();
	}
}
