/*
 * Runs the rewarded-video button. A click picks AdColony, AppLovin or Unity Ads by a weighted
 * roll, and each completed view adds one to the saved unityAdsHeartNum and logs the action to a
 * web endpoint. When that count reaches DiamondShop.UnityAdsHeartMaxNum, GetItem resets it, hides
 * the button and grants the recovery item. Update moves a heart gauge toward the saved count,
 * shows a dotted loading text for a limited time and keeps the labels in the player's language.
 * The static instance lets static SDK callbacks reach the most recently started button.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButton : MonoBehaviour {

	/// <summary>
	/// Gauge fraction added or removed per frame, so going from empty to full takes 120 frames.
	/// </summary>
	private const float HeartSpeed = 0.008333334f;
	// 何秒で1増えるか

	private const int LoadPointMax = 3;
	// ロード中に表示する点の最大数

	private const int LoadPointFrame = 20;
	// 1点増やすフレーム数

	public static UnityAdsButton instance;
	[SerializeField]
	private GameObject buttonObject;
	// ボタン
	[SerializeField]
	private GameObject buttonObjectCenter;
	// スタートボタンが中心に居たら右にずらす必要がある
	[SerializeField]
	private MessageWindow loadWindow;
	// ロード中表示
	[SerializeField]
	private MessageWindow getItemWindow;
	[SerializeField]
	private UISprite getItemSprite;
	[SerializeField]
	private MessageWindow infoWindow;
	// 情報ウィンドウ
	[SerializeField]
	private UISprite heartSprite;
	// ハートゲージ
	[SerializeField]
	private UILabel infoLabel;
	// 説明文
	[SerializeField]
	private UILabel restNumLabel;
	// あと何回でゲットできるか文言
	private float heartPercent;
	// ハートゲージの長さ
	private float heartDispPercent;
	// ハートゲージの長さ(表示用)
	[SerializeField]
	private BuyDiamondWindow.Category category = BuyDiamondWindow.Category.LifeUp;
	// 回復アイテムリストのカテゴリー
	[SerializeField]
	private int itemNum = 1;
	// 回復数
	public static bool AnimationFlag;
	// アニメーションしているか
	[SerializeField]
	private GameObject animationFilter;
	// アニメーションするオブジェクト
	private int loadCount;
	// ロードカウント
	private float loadWindowTime;
	// ロード中表示の時間
	public AdColonyButton adColony;
	
	//開始
	void Start () {
		// Static callbacks reach the button through instance, so a button must have started before
		// they fire.
		instance = this;
		AnimationFlag = false;
		
		//セーブデータを取得できているなら
		if (SaveData.instance != null &&
			SaveData.instance.data.user_id != 0) {
			//動画zoneのリクエスト
			FyberManager.Initialise();
		}
		
		//初期化
		AppLovin.InitializeSdk();
		//Move this method to where it is appropriate for your app to start
		//preloading and caching your videos, which may be on a screen prior
		//to the one actually showing ads.
		AppLovin.LoadRewardedInterstitial(); 
		AppLovin.SetUnityAdListener("Unity Ads Button");
	}
	
	//更新
	void Update () {
		//表示設定
		if (buttonObject != null) {
			// While the button is hidden, the center object is moved to x 0.
			buttonObject.SetActive(DiamondShop.UnityAdsActive);
			if (!DiamondShop.UnityAdsActive) {
				buttonObjectCenter.transform.localPosition = new Vector3(0, buttonObjectCenter.transform.localPosition.y, buttonObjectCenter.transform.localPosition.z);
			}
			
			// The Cage scene hides the button regardless of UnityAdsActive.
			if (Application.loadedLevelName == "Cage") {
				buttonObject.SetActive(false);
			}
		}
		
		//ロード中表示
		if (loadWindow != null && loadWindow.gameObject.activeSelf) {
			loadWindow.text = "Loading";
			// The dot count grows with loadCount: frames 0 to 19 show one dot, 20 to 39 two and 40
			// to 59 three, then loadCount wraps at 60.
			for (int i = 0, max = loadCount / LoadPointFrame + 1; i < max; ++i) {
				loadWindow.text += ".";
			}
			loadCount++;
			if (loadCount >= LoadPointFrame * LoadPointMax) {
				loadCount = 0;
			}
			
			// The window closes on its own once loadWindowTime, set by UnityAdsPlay, runs out.
			loadWindowTime -= Time.deltaTime;
			if (loadWindowTime <= 0) {
				loadWindowTime = 0;
				loadWindow.gameObject.SetActive(false);
			}
		}
		
		//ハートゲージ
		if (heartSprite != null && heartSprite.gameObject.activeInHierarchy) {
			//いざ処理に入れ込もうとすると、ゲームクリアの直前に処理が実行されてないことがあってラグってしまいます。
			heartPercent = (float)SaveData.instance.data.unityAdsHeartNum / DiamondShop.UnityAdsHeartMaxNum;

			// heartPercent is the saved count over the maximum, so 2 of 5 gives 0.4; the displayed
			// value steps toward it by HeartSpeed and is clamped so it never overshoots.
			bool animationFlag = false;
			if (heartDispPercent < heartPercent) {
				animationFlag = true;
				
				heartDispPercent += HeartSpeed;
				if (heartDispPercent >= heartPercent) {
					heartDispPercent = heartPercent;
				}
			} else if (heartDispPercent > heartPercent) {
				animationFlag = true;
				
				heartDispPercent -= HeartSpeed;
				if (heartDispPercent <= heartPercent) {
					heartDispPercent = heartPercent;
				}
			}
			
			// もし満タンになったら、回復アイテム獲得！
			if (heartDispPercent >= 1.0f) {
				// A full gauge grants the item and restarts from empty; GetItem also zeroes the
				// saved count, so the gauge does not refill next frame.
				animationFlag = false;
				heartDispPercent = 0.0f;
				heartPercent = 0.0f;
				GetItem();
			}

			heartSprite.fillAmount = heartDispPercent;
			
			//説明文
			if (infoLabel != null) {
				infoLabel.text = !MainManager.Japanese() ? "Watch videos to recover hearts!" : "動画を見てライフをゲットしちゃおう！";
			}
			
			// あと何回か
			if (restNumLabel != null) {
				// A restNum of 0 or less shows the completed text.
				int restNum = DiamondShop.UnityAdsHeartMaxNum - SaveData.instance.data.unityAdsHeartNum;
				if (restNum > 0) {
					restNumLabel.text = !MainManager.Japanese() ? restNum + " more videos." : "あと" + restNum + "回でライフ1つゲット！";
				} else {
					restNumLabel.text = !MainManager.Japanese() ? "Complete!" : "満タン！";
				}
			}

			// The static flag is true only while the gauge is still moving and the saved count has
			// reached the maximum.
			AnimationFlag = animationFlag && SaveData.instance.data.unityAdsHeartNum >= DiamondShop.UnityAdsHeartMaxNum;
			if (animationFilter != null) {
				animationFilter.SetActive(AnimationFlag);
			}
		}
	}
	
	//クリック
	void OnClick () {
		Show();
	}
	
	//表示する
	void Show () {
		//広告コントローラ
		int cutoff = UnityEngine.Random.Range(0, 100);
		// cutoff is 0 to 99 and each share is subtracted in turn, so the percentages act as
		// consecutive ranges: with AdColony 30 and AppLovin 30, rolls 0 to 29 go to AdColony, 30
		// to 59 to AppLovin and 60 onward to Unity Ads within its share. A roll past all three
		// plays nothing, and a network with no ad ready falls back to Unity Ads.
		if (cutoff < DiamondShop.AdColonyParcent && adColony != null) {
			//アドコロニーの判定
			if (AdColony.StatusForZone(AdColonyManager.ZoneId) == "active") {
				//アドコロニー再生
				adColony.PlayAVideo();
			} else {
				//ユニティ再生
				UnityAdsPlay();
			}
		} else {
			// With adColony unassigned, a roll in the AdColony range turns negative here and so
			// lands in the AppLovin range.
			cutoff -= DiamondShop.AdColonyParcent;
			if (cutoff < DiamondShop.AdLovinParcent) {
				//アドラビン判定
				if (AppLovin.IsIncentInterstitialReady()) {
					//アドラビン再生
					AppLovin.ShowRewardedInterstitial();
				} else {
					//ユニティ再生
					UnityAdsPlay();
				}
			} else {
				cutoff -= DiamondShop.AdLovinParcent;
				if (cutoff < DiamondShop.UnityAdsParcent) {
					//ユニティ再生
					UnityAdsPlay();
				}
			}
		}
	}
	
	/****************
	司郎エンゲージ用処理
	****************/

	public static void OnSPBrandEngageResponseReceived (bool offersAvailable) {
		if (instance.loadWindow != null) {
			instance.loadWindow.gameObject.SetActive(false);
		}

		// The loading window is closed either way; the video starts only when offers were found.
		if (offersAvailable) {
			FyberManager.sponsorPayPlugin.StartBrandEngage();
		}
	}

	public static void OnSPBrandEngageErrorReceived (string error) {
		if (instance.loadWindow != null) {
			instance.loadWindow.gameObject.SetActive(false);
		}

		//ビデオ表示失敗
	}

	public static void OnMBEResultReceived (string message) {
		//動画終了
		if (message == "CLOSE_FINISHED") {
			// Only a CLOSE_FINISHED message counts as a completed view.
			SaveData.instance.data.unityAdsHeartNum++;

			// 司朗ゲット
			ObveZa.MonoBehaviour.WWW.Json.JsonOperation aJo = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create (
				"https://lb2.server.example/SmartBowling_2Web/rest/history/insertUserAction",
				new string[] {
					"device_id", Global.deviceId,
					"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
					"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
					"action_state03", SaveData.instance.data.chancePoint.ToString (),
					"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
					"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString (),
					"user_state03", SaveData.instance.data.diamondPoint.ToString (),
					"action_category", "106",
					"app_ver", "1"
			});
			aJo.Start ();
		}
	}
	
	/****************
	報酬のゲット
	****************/
	public void GetItem () {
		// Resetting the count restarts the gauge, and setting UnityAdsActive to false makes Update
		// hide the button.
		SaveData.instance.data.unityAdsHeartNum = 0;

		DiamondShop.UnityAdsActive = false;

		BuyDiamondWindow.GetItem (category, 0, itemNum, 0, true);

		if (getItemWindow != null && getItemSprite != null) {
			BuyDiamondWindow.SetSpriteName (getItemSprite, category, 0);

			getItemWindow.openFlag = true;
		}

		AnimationFlag = false;
		infoWindow.openFlag = false;
	}
	
	/****************
	ユニティ動画再生
	****************/
	void UnityAdsPlay () {
		// The callback runs after the ad; any result except Failed, including a skip, counts as a
		// view.
		UnityAdsManager.Show (r => {
			Debug.Log ("Show : " + r);

			if (loadWindow != null) {
				loadWindow.gameObject.SetActive(false);
			}
			
			if (r != ShowResult.Failed) {
				SaveData.instance.data.unityAdsHeartNum++;

				// ユニティゲット
				ObveZa.MonoBehaviour.WWW.Json.JsonOperation aJo = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create (
					"https://lb2.server.example/SmartBowling_2Web/rest/history/insertUserAction",
					new string[] {
						"device_id", Global.deviceId,
						"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
						"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
						"action_state03", SaveData.instance.data.chancePoint.ToString (),
						"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
						"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString (),
						"user_state03", SaveData.instance.data.diamondPoint.ToString (),
						"action_category", "106",
						"app_ver", "1"
				});
				aJo.Start ();

				// The item is granted as soon as the count reaches the maximum, through instance
				// rather than this.
				if (DiamondShop.UnityAdsHeartMaxNum <= SaveData.instance.data.unityAdsHeartNum) {
					instance.GetItem();
				}
			}
			
			return;	
		});
		
		// The loading window opens right after the show request and closes in the callback, or
		// half a second after UnityAdsManager.TimeLimit runs out.
		if (loadWindow != null) {
			loadWindow.gameObject.SetActive(true);
			loadWindowTime = UnityAdsManager.TimeLimit + 0.5f;
		}
	}
	
	/****************
	アドラビン動画再生
	****************/
	public void onAppLovinEventReceived (string ev) {
		// Matched by substring; the reward counts even if the player never leaves the ad.
		if (ev.Contains("REWARDAPPROVEDINFO")) {
			// みたか、遷移なしでもゲットになる
			SaveData.instance.data.unityAdsHeartNum++;

			// アドラビンゲット
			ObveZa.MonoBehaviour.WWW.Json.JsonOperation aJo = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create (
				"https://lb2.server.example/SmartBowling_2Web/rest/history/insertUserAction",
				new string[] {
					"device_id", Global.deviceId,
					"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
					"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
					"action_state03", SaveData.instance.data.chancePoint.ToString (),
					"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
					"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString (),
					"user_state03", SaveData.instance.data.diamondPoint.ToString (),
					"action_category", "106",
					"app_ver", "1"
			});
			aJo.Start ();

			if (DiamondShop.UnityAdsHeartMaxNum <= SaveData.instance.data.unityAdsHeartNum) {
				instance.GetItem();
			}
		} else if (ev.Contains("HIDDENREWARDED")) {
			//一応
			AppLovin.LoadRewardedInterstitial();
		}
	}
}
