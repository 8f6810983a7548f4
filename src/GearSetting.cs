/*
 * Animates a group of UI elements and a gear sprite opening and closing as one panel. Start
 * records each element's resting local position and the gear's design rotation, then puts
 * everything in the closed state. Open toggles openFlag, and each Update moves the shared alpha
 * toward 1 or 0 at 1/gearTime per second. SetAlphaAndPos maps alpha through each element's curves
 * to its alpha, position and scale, and sets the frames from the last element's value. When
 * closing reaches 0, SetInitSprite deactivates elements whose activeChange is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GearSetting : MonoBehaviour {

	/// <summary>
	/// One animated element. Its pos field is overwritten in InitSetting with the target's local
	/// position, so an inspector value is not kept.
	/// </summary>
	[System.Serializable]
	public class GearComponent {
		//対象になるオブジェクト
		public GameObject	target;
		//対象がスプライトならアルファ値を0～1に調整
		public UISprite		sprite;
		public UISprite		spriteSub;
		//対象がラベルならアルファ値を0～1に調整
		public UILabel		label;
		//座標の増加ベースを変更するためのカーブと本体
		public AnimationCurve	posCurve;
		public Vector3		pos;
		//iOS座標の制御用
		public bool			iosPosFlag;
		public Vector3		iosPos	= Vector3.zero;
		//Xサイズの調整用
		public AnimationCurve	sclXCurve;
		//Yサイズの調整用
		public AnimationCurve	sclYCurve;
		//ギアの開かれているときにアクティブにするかしないか
		//特定の状況ではアクティブを制御しない場合もある
		public bool			activeChange	= true;
	}

	//歯車の表示に使用するスプライト
	[SerializeField]
	private UISprite		gearSprite;
	//表示されるまでの時間
	[SerializeField]
	private float			gearTime;
	//裏にある黒霧
	[SerializeField]
	private GameObject		fillter;
	//デフォルト歯車の角度
	private Vector3			gearSpriteRot;


	//歯車で移動される項目一覧
	[SerializeField]
	private List<GearComponent>	gearComponentList	= new List<GearComponent>();

	//歯車の透明さ（表示期間で動かす)
	private float			alpha				= 1.0f;
	//歯車の初期座標(ポジションを動かして開く形式)
	private Vector3			pos;

	//フレーム関連
	public UISprite			frame;
	private Vector3			framepos;
	/// <summary>
	/// Full frame size captured at start; SetAlphaAndPos sets frame height to curveValue times
	/// frameSize.y.
	/// </summary>
	private Vector2			frameSize;

	public UISprite			frame2;
	private Vector3			framepos2;
	private Vector2			frameSize2;

	//歯車が開いてるかどうか
	[SerializeField]
	private bool			openFlag;
	// Use this for initialization
	void Awake () {
	}
	
	//初期化する
	void Start () {
		InitSetting();
	}

	//初期化
	void InitSetting(){
		//フラグが開いてる距離に調整
		openFlag			= false;

		//それぞれの座標を取得して保存しておく
		for( int i = 0, max = gearComponentList.Count; i < max; i ++ ){
			// Entries that are null or have no target are skipped here and in every other loop
			// over the list.
			if( gearComponentList[i] == null || gearComponentList[i].target == null ){
				continue;
			}
			// This must run before SetInitSprite zeroes the positions, or every rest position
			// would be recorded as zero.
			gearComponentList[i].pos			= gearComponentList[i].target.transform.localPosition;
		}

		if( gearSprite != null ){
			// The design rotation is stored and then cleared, so the gear turns from zero to
			// gearSpriteRot as alpha rises.
			gearSpriteRot			= gearSprite.transform.localEulerAngles;
			gearSprite.transform.localEulerAngles			= Vector3.zero;
		}

		// frame is used without a null check, so it must be assigned.
		framepos		= frame.transform.localPosition;
		frameSize		= frame.localSize;
		

		// Sets alpha to 0, so while openFlag is false the first Update does nothing.
		SetInitSprite();
	}

	// Update is called once per frame
	void Update () {
		if( openFlag ){
			UpdateSpriteOpen();
		}
		else{
			UpdateSpriteClose();
		}
	}

	//画面で表示する
	private void UpdateSpriteOpen(){
		if( alpha < 1.0f ){

			//歯車のフレームアクションで座標を変更する
			alpha				+= Time.deltaTime / gearTime;
			if( alpha >= 1.0f ){
				alpha			= 1.0f;
			}
			if( gearSprite != null ){
				// Rotation scales linearly; with a design z of 90 and alpha 0.5 the gear is at 45.
				gearSprite.transform.localEulerAngles			= alpha * gearSpriteRot;
			}

			//αと座標を変更する
			SetAlphaAndPos();
		}
	}

	//画面から削除する
	private void UpdateSpriteClose(){
		if( alpha > 0.0f ){

			//歯車のフレームアクションで座標を変更する
			alpha				-= Time.deltaTime / gearTime;
			if( alpha <= 0.0f ){
				// Clamps alpha to 0 and hides elements; SetAlphaAndPos still runs afterwards with
				// alpha 0.
				SetInitSprite();
			}
			if( gearSprite != null ){
				gearSprite.transform.localEulerAngles			= alpha * gearSpriteRot;
			}

			//αと座標を変更する
			SetAlphaAndPos();
		}
	}

	//歯車のフレームアクションで座標を変更する
	private void SetAlphaAndPos(){
		float curveValue	= 0.0f;
		for( int i = 0, max = gearComponentList.Count; i < max; i ++ ){
			if( gearComponentList[i] == null || gearComponentList[i].target == null ){
				continue;
			}
			// curveValue outlives the loop, so the frames below use the last processed element's
			// value, or 0 if none was processed.
			curveValue			= gearComponentList[i].posCurve.Evaluate( alpha );
			if( gearComponentList[i].sprite != null ){
				gearComponentList[i].sprite.alpha			= curveValue;
			}
			if( gearComponentList[i].spriteSub != null ){
				gearComponentList[i].spriteSub.alpha			= curveValue;
			}
			if( gearComponentList[i].label != null ){
				gearComponentList[i].label.alpha			= curveValue;
			}

			//変更フレームで始まるオブジェクトの座標が変更される
			gearComponentList[i].target.transform.localPosition	= curveValue * gearComponentList[i].pos;

			//Xスケールの歯車のフレームに応じて拡大、収縮を行う場合
			Vector3	scale		= Vector3.zero;
			// Curve output is an offset added to 1, so a curve value of 0 keeps natural scale.
			scale.x				= 1.0f + gearComponentList[i].sclXCurve.Evaluate( alpha );
			scale.y				= 1.0f + gearComponentList[i].sclYCurve.Evaluate( alpha );
			scale.z				= 1.0f;
			gearComponentList[i].target.transform.localScale		= scale;
		}

		// Truncated to int; curve 0.5 with a 400 high frame gives 200.
		frame.height		= (int)( curveValue * frameSize.y );
		frame.alpha			= curveValue;
		if( frame2 != null ){
			frame2.transform.localScale			= new Vector3( 1.0f, curveValue * 1.0f, 1.0f );
			frame2.alpha			= curveValue;
		}
	}

	//ボタンが押されたときに開閉を処理する(タッチメッセージで呼ぶのでbool型にしてあるよ
	public bool Open(){
		// Works as a toggle and returns the new state. Opening activates targets at once.
		if( !openFlag ){
			openFlag		= true;
			//文字の一覧をアクティブにする
			for( int i = 0, max = gearComponentList.Count; i < max; i ++ ){
				if( gearComponentList[i] == null || gearComponentList[i].target == null ){
					continue;
				}
				if( gearComponentList[i].activeChange ){
					gearComponentList[i].target.gameObject.SetActive( true );
				}
			}
			//バックフィルターを表示
			if( fillter != null ){
				fillter.SetActive( true );
			}
		}
		else{
			// Closing only hides the filter; targets stay active until alpha reaches 0 in
			// UpdateSpriteClose.
			openFlag		= false;
			//バックフィルターを表示
			if( fillter != null ){
				fillter.SetActive( false );
			}
		}

		return openFlag;
	}

	//親か子か他のオブジェクトの領収証とかそれが閉じられた時に呼ばれる
	private void Close(){
		// Clears the flag without touching the filter; Update then animates alpha down.
		openFlag		= false;
	}

	//初期化の際に開いた歯車の状況を閉じたものに変更する
	private void SetInitSprite(){
		alpha						= 0.0f;
		for( int i = 0, max = gearComponentList.Count; i < max; i ++ ){
			if( gearComponentList[i] == null || gearComponentList[i].target == null ){
				continue;
			}

			//変更フレームで始まるオブジェクトの座標が変更される
			gearComponentList[i].target.transform.localPosition	= Vector3.zero;

			//文字の一覧を非表示にする
			if( gearComponentList[i].activeChange ){
				// Targets with activeChange false stay active while closed.
				gearComponentList[i].target.gameObject.SetActive( false );
			}

			//透明度が内容に調整
			if( gearComponentList[i].sprite != null ){
				gearComponentList[i].sprite.alpha	= 0.0f;
			}
			if( gearComponentList[i].spriteSub != null ){
				gearComponentList[i].spriteSub.alpha	= 0.0f;
			}
			if( gearComponentList[i].label != null ){
				gearComponentList[i].label.alpha	= 0.0f;
			}
		}
	}
}
