/*
 * Shows the daily login bonus calendar. Start hides the panel and asks the server whether a new
 * bonus is due, or for the cat-day variant calls the success handler with null. On a due bonus it
 * updates the saved streak and total, builds the calendar from bonusBase, grants today's item and
 * starts the logo fade. Update fades the logo in over about one second, then opens messageWindow
 * and shows the particle. isBonus and continueFlag are static, so a later cat-day instance sees
 * the state left by the normal bonus.
 */
using UnityEngine;
using System.Collections.Generic;

using ObveZa.MonoBehaviour.WWW.Json;

public class LoginBonus : MonoBehaviour {

	//パネル関連
	public GameObject			loginBonusPanel;
	//背景の黒霧
	public UISprite				loginBonusLogo;
	/// <summary>
	/// True while the logo fades in; Open returns early while it is set.
	/// </summary>
	public bool					loginBonusLogoFade;
	//メッセージ(演出の終了を制御
	public MessageWindow		messageWindow;
	//演出終了後に覗く
	public GameObject			dispFilter;
	public GameObject			bonusParticle;
	//猫の日専用
	public bool					catBonusFlag			= false;

	//ログボ本文
	public static bool			isBonus					= false;

	//継続ログボ日数テキスト
	private const string		totalText1Jp			= "通算ログイン";
	private const string		totalText2Jp			= "日目";
	private const string		totalText1En			= "Day ";
	private const string		totalText2En			= " total login.";
	public UILabel				totalLabel;
	//継続ログボ日数テキスト
	private const string		continueText1Jp			= "連続ログイン";
	private const string		continueText2Jp			= "日目";
	private const string		continueText1En			= "Day ";
	private const string		continueText2En			= " consecutive login.";
	public UILabel				continueLabel;
	//獲得アイテムのテキスト
	public UILabel				itemLabel;

	//GDからリストアップしてくるログボの種類
	[System.Serializable]
	public class LoginBonusFlag{
		public int 	bonus_flg;
		public int 	is_renzoku;
		public bool eof;
		public List<RouletteManager.RouletteList> roulette_list = new List<RouletteManager.RouletteList>();
		public int	roulette_haba_type = 1;
	}
	private LoginBonusFlag		loginBonusFlag;



	/// <summary>
	/// Server's is_renzoku value; 1 continues the streak, anything else restarts it at 1.
	/// </summary>
	private static int			continueFlag;

	//カレンダーのパネルに配置するベース
	public LoginBonusBase		bonusBase;
	//カレンダーのパネルの配置調整用のオフセット
	public Vector3				offsetPos;
	//カレンダーの行数
	public int					bonusTotalY;
	//連続ログイン
	public int					continueDay;
	//通算ログイン
	public int					totalDay;

	//座標一時格納用
	private Vector3				pos;
	//ボーナスパーティクルのフラグ
	private bool				particleFlag;

	//ログボアイテム
	public enum Items{
		/// <summary>
		/// Values index spriteItemNames and spriteScls; Coin1 is 5, which selects "coin".
		/// </summary>
		None,
		Heart,
		Continue,
		Diamond1,
		Diamond2,
		Coin1,
		Coin2,
	}

	//あげるログボの並び順
	public List<Items>			items;
	//カレンダーの日ごとのプレゼント名
	private List<string>		spriteItemNames			= new List<string>()
	{
		string.Empty,
		"life",
		"continue",
		"diamond_1",
		"diamond_1",
		"coin",
		"coin",
	};
	
	//上にある本文に連動する説明文
	public List<string>			desList;
	/// <summary>
	/// Indexed by calendar cell, like desList; a shorter list leaves later cells blank.
	/// </summary>
	public List<string>			desEnList;
	//表示するスプライトのサイズ
	public List<Vector2>		spriteScls;

	//生成するボーナスの一覧
	private List<LoginBonusBase> bonusList				= new List<LoginBonusBase>();
	// Use this for initialization
	void Start () {
		InitOpenAnimation();
	}

	// Update is called once per frame
	void Update () {
		UpdateOpenAnimation();
	}

	public void InitOpenAnimation(){
		//開始時に初期化しておく
		loginBonusPanel.SetActive( false );
		dispFilter.gameObject.SetActive( false );

		//猫の日専用
		if( catBonusFlag ){
			loginBonusLogo.spriteName	= "cat_bonus_tx";
		}

		//ログボのロゴは透明
		loginBonusLogo.alpha	= 0.0f;
		loginBonusLogoFade		= false;

		//ログイン状況を受け取ってくる
		if( !catBonusFlag )	{
			// Sends device id, version code and lowercase country; the failure handler is empty,
			// so the panel stays hidden.
			JsonManager.Create( "https://api.game-server.example/SmartBowling_2Web/rest/user/checkUtil", LoginBonusFlagSuccess, LoginBonusFlaggFailure, null, "device_id", Global.deviceId, "app_ver", Post.AppVerCode.ToString(), "country_code", Global.country.ToLower() ).Start();
		}
		else{
			// With a null reply bonusFlag stays 0, so only the cat-day branch can run.
			LoginBonusFlagSuccess( null );
		}
	}

	//ここからログボ処理
	private void UpdateOpenAnimation(){
		if( loginBonusLogoFade ){
			// Alpha rises by deltaTime each frame, so the fade lasts about one second.
			loginBonusLogo.alpha	+= Time.deltaTime;
			if( loginBonusLogo.color.a >= 1.0 ){
				loginBonusLogoFade	= false;
				ResultFadeFinish();
			}
		}
	}

	//ログイン成功
	private void LoginBonusFlagSuccess( JsonOperation jo ){
		int bonusFlag = 0;

		if( jo != null ){
			loginBonusFlag	= jo.GetJson<LoginBonusFlag>();
			bonusFlag			= loginBonusFlag.bonus_flg;
			continueFlag	= loginBonusFlag.is_renzoku;
		}

		//日にちが変わっていたら更新
		if ( bonusFlag == 1 ) {
			isBonus		= true;
			// A new day resets the daily ad counter.
			SaveData.instance.data.unityAdsDaily	= 0;
			InitLoginBonus();
			Open();

			// Roulette data is passed on only when a server reply was parsed; roulette_haba_type 1
			// sets equal percentage display.
			if( loginBonusFlag != null ){
				RouletteManager.RouletteBonusFlag			= true;
				RouletteManager.roulette_list				= loginBonusFlag.roulette_list;
				RouletteManager.DispPercentageEqualFlag		= loginBonusFlag.roulette_haba_type == 1;
			}
		}
		else if( catBonusFlag && isBonus	 ){			//猫の日専用
			// Clearing isBonus lets the cat-day panel show once per normal bonus.
			isBonus		= false;
			InitLoginBonus();
			Open();
		}
	}

	private void LoginBonusFlaggFailure( JsonOperation jo ){
	}

	//ログボ開始の処理
	public void Open(){
		if( loginBonusLogoFade ){
			return;
		}

		loginBonusLogoFade	= true;
		loginBonusPanel.SetActive( true );
		dispFilter.gameObject.SetActive( true );
	}

	//ログの演出が終了したら
	private void ResultFadeFinish(){
		messageWindow.Open();

		// The particle shows only when today's item is not None.
		if( !bonusParticle.activeSelf && particleFlag ){
			bonusParticle.SetActive( true );
		}
	}

	//ログボの本文処理
	public void InitLoginBonus(){
		int		count			= 0;
		// Integer division: 28 items in 4 rows gives 7 per row; leftover items are never laid out.
		int		lineItems		= items.Count / bonusTotalY;
		particleFlag			= false;

		//連続ログインの更新処理
		if( catBonusFlag ){
			// The cat-day panel follows a bonus already counted this session: it shows the counts.
		}
		else if( continueFlag == 1 ){
			// A consecutive login extends the saved streak; a break below resets it to 1.
			SaveData.instance.data.continueLoginTotal ++;
		}
		else{
			SaveData.instance.data.continueLoginTotal	= 1;
		}

		continueDay	= SaveData.instance.data.continueLoginTotal;

		//通算ログインの更新処理
		if( !catBonusFlag ){
			// The cat-day panel reuses the total without counting another login.
			SaveData.instance.data.totalLoginDay ++;
		}
		totalDay			= SaveData.instance.data.totalLoginDay;

		//ログイン状況をテキストに挿入
		if( MainManager.instance.GetLanguageIsJapanese ( false ) ){
			continueLabel.text	= continueText1Jp + continueDay + continueText2Jp;
			totalLabel.text		= totalText1Jp + totalDay + totalText2Jp;
		}
		else{
			continueLabel.text	= continueText1En + continueDay + continueText2En;
			totalLabel.text		= totalText1En + totalDay + totalText2En;
		}

		//年月日を一つのパネルに記載
		//日付のカレンダー分ログボの項目を買ってにコピーし、日が進むたびに座標を変更して配置する
		for( int j = 0; j < bonusTotalY; j ++ ){
			for ( int k = 0; k < lineItems; k ++ ) {
				bonusList.Add (GameObject.Instantiate( bonusBase ) );
				// count matches the index just added to bonusList while bonusList starts empty.
				count	= k + j * lineItems;

				pos							= Vector3.zero;
				// Centers each row: with 7 per row Floor(3.5) is 3, so k=0 sits 3 offsets left.
				// Rows go downward; with 4 rows j=0 is 2 offsets up.
				pos.x						= (float)( offsetPos.x * ( k - System.Math.Floor( lineItems / 2.0f ) ) ) + bonusBase.transform.localPosition.x;
				pos.y						= (float)( offsetPos.y * -( j - System.Math.Floor( bonusTotalY / 2.0f ) ) ) + bonusBase.transform.localPosition.y;
				pos.z						= offsetPos.z;

				bonusList[ count ].transform.parent					= bonusBase.transform.parent;
				bonusList[ count ].transform.localScale				= bonusBase.transform.localScale;
				bonusList[ count ].transform.localRotation			= bonusBase.transform.localRotation;
				bonusList[ count ].transform.localPosition			= pos;
				bonusList[ count ].name								= "bonus_" + k + "_" + j;

				//到着していない日
				if( count > ( continueDay - 1 ) % items.Count )
				{
					bonusList[ count ].filter.gameObject.SetActive( false );
					bonusList[ count ].check.gameObject.SetActive( false );
					Destroy( bonusList[ count ].icon.gameObject.GetComponent<BreathMove>() );
				}
				//現在の日
				else if( count == ( continueDay - 1 ) % items.Count )
				{
					//既読フィルター無効化
					bonusList[ count ].filter.gameObject.SetActive( false );
					//チェック表示
					bonusList[ count ].check.gameObject.SetActive( true );
					//枠色を赤く
					bonusList[ count ].frame.spriteName		= "login_bonus_frame_2";
					//パーティクルを移動
					pos						= bonusList[ count ].transform.localPosition;
					pos.z					= -100.0f;
					bonusParticle.transform.localPosition					= pos;

					//アイテムのプレゼント
					presentBonus( items[count] );

					//ボーナスがなければパーティクルを流さない
					if ( items[count] != Items.None ) {
						particleFlag = true;
					}
				}
				//到着済みの日
				else
				{
					//既読フィルター無効化
					bonusList[ count ].check.gameObject.SetActive( false );
					//一覧はを暗くして動きを停止する
					Destroy( bonusList[ count ].icon.gameObject.GetComponent<BreathMove>() );
				}

				//アイテムを格納
				if( count < items.Count ){
					//プレゼント無し
					if( items[ count ] == Items.None ) {
						bonusList[ count ].icon.gameObject.SetActive( false );
					}
					else{
						bonusList[ count ].icon.gameObject.SetActive( true );
						bonusList[ count ].icon.spriteName		= spriteItemNames[ (int)items[ count ] ];
						// spriteScls is indexed by enum value, so it needs an entry for each Items
						// value in use.
						bonusList[ count ].icon.SetDimensions	( (int)spriteScls[ (int)items[ count ] ].x, (int)spriteScls[ (int)items[ count ] ].y );

						//こっちもダミープレゼントなし
						if( bonusList[ count ].desLabel != null )
						{
							// Cleared first, so a cell with no description in the chosen language
							// shows nothing.
							bonusList[ count ].desLabel.text	= string.Empty;
							if( MainManager.instance.GetLanguageIsJapanese ( false ) ){
								//連続ログインの説明文
								if( desList.Count > count ){
									bonusList[ count ].desLabel.text	= desList[ count ];
								}
							}
							else{
								//連続ログインの説明文
								if( desEnList.Count > count ){
									bonusList[ count ].desLabel.text	= desEnList[ count ];
								}
							}
						}
					}
				}
			}
		}

		//ログインボーナスに配置済みなので非表示
		bonusBase.gameObject.SetActive( false );
	}

	//閉じる
	private void close() {
		messageWindow.Close();
	}

	//閉じてるときの処理
	private void FinishClose() {
		loginBonusPanel.SetActive( false );
		dispFilter.gameObject.SetActive( false );
	}


	//プレゼント
	private void presentBonus( Items item )
	{
		string itemText		= string.Empty;
		int		itemNum		= 0;
		switch ( item ) {
		case Items.Heart: {
				// Heart and Continue leave itemText empty, so itemLabel is cleared; Continue
				// changes no save data.
				SaveData.instance.data.chancePoint ++;
			}
			break;
		case Items.Continue: {
            }
            break;
		case Items.Diamond1: {
				itemNum						= 1;
				SaveData.instance.data.diamondPoint	+= itemNum;
				itemText						= GetDiamondText( itemNum );
			}
			break;
		case Items.Diamond2: {
				// Diamond2 gives 3 jewels, not 2.
				itemNum						= 3;
				SaveData.instance.data.diamondPoint	+= itemNum;
				itemText						= GetDiamondText( itemNum );
			}
			break;
		case Items.Coin1: {
				itemNum						= 100;
				SaveData.instance.data.coinNum	+= itemNum;
				itemText						= GetCoinText( itemNum );
			}
			break;
		case Items.Coin2: {
				itemNum						= 300;
				SaveData.instance.data.coinNum	+= itemNum;
				itemText						= GetCoinText( itemNum );
			}
			break;
		}
		itemLabel.text						= itemText;

		// Save runs after every grant, including None.
		SaveData.instance.Save();
	}

	//獲得ジュエルのテキスト
	private string GetDiamondText( int itemNum ){
		return ( MainManager.instance.GetLanguageIsJapanese ( false ) == false ) ? "You got Jewel x" + itemNum + "!" : "ジュエルを" + itemNum + "個ゲットしました！";
	}

	//獲得コインのテキスト
	private string GetCoinText( int itemNum ){
		return ( MainManager.instance.GetLanguageIsJapanese ( false ) == false ) ? "You got Coin x" + itemNum + "!" : "コインを" + itemNum + "個ゲットしました！";
	}
}
