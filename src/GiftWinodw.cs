/*
 * Runs a present window with two tabs, unclaimed presents and claim history. Switching tabs flips
 * historyFlag, destroys that tab's old rows, resets the scroll panel, hides the other tab's rows
 * and requests the list from the server. Each success callback drops replies from superseded
 * requests by comparing with jsonOperation, then clones indexOriginal into rows stacked
 * indexHeight apart. Update shows newLabel while any unclaimed row still has getFlag false.
 */
using UnityEngine;
using System.Collections.Generic;

using ObveZa.MonoBehaviour.WWW.Json;

public class GiftWinodw : MonoBehaviour {

	//スクロール関連---------------
	//スクロールの座標
	private Vector3				draggablePanelDefaultPosition;
	public UIPanel				draggablePanel;

	//スクロールの表示範囲
	private Vector2				draggablePanelDefaultClipOffset;

	//各項目の縦の長さ
	private const float			indexHeight	= 105.0f;

	//タブ関連項目--------------
	public UISprite				giftTabSprite;
	public UISprite				recordTabSprite;
	public UILabel				giftTabLabel;
	public UILabel				recordTabLabel;

	//メッセージウィンドウ
	public MessageWindow		messageWindow;

	//複製元になる項目
	public GiftIndex			indexOriginal;

	//複製したプレゼントの一覧を格納しておく
	private List<GiftIndex>				indexList					= new List<GiftIndex>();

	//複製した履歴のプレゼントの一覧を格納しておく
	private List<GiftIndex>				indexHistoryList			= new List<GiftIndex>();

	//現在繰り耐えらている一覧
	private bool						historyFlag					= true;

	//プレゼント一括受け取り処理
	private JsonOperation				jsonOperation;

	// Use this for initialization
	void Start () {
		//複製元はオブジェクトが見えないようにしておく
		if( indexOriginal.gameObject.activeSelf ){
			// The template is hidden so it never appears as a row; CreateIndex activates each
			// clone.
			indexOriginal.gameObject.SetActive( false );
		}

		//スクロールの座標と表示範囲を取得しておく
		draggablePanelDefaultPosition	= draggablePanel.transform.localPosition;
		// These defaults are restored on every tab switch, so each new list starts scrolled to the
		// top.
		draggablePanelDefaultClipOffset	= draggablePanel.clipOffset;

		//送られてきたプレゼント一覧を取得
		GetList();
	}
	
	// Update is called once per frame
	void Update () {
		//未受け取りのプレゼントがあればNEWを表示
		if( indexList.Count > 0 ){
			// Runs only when rows exist; with none, newLabel keeps whatever GetListSuccess set.
			// The loop stops at the first unclaimed row.
			for( int i = 0; i < indexList.Count; i ++ ){
				if( !indexList[i].getFlag ){
					newLabel.gameObject.SetActive( true );
					return;
				}
			}
			// Every row has been claimed, so NEW is hidden.
			newLabel.gameObject.SetActive( false );
		}
	}

	void LateUpdate(){
	}

	//タブの色変更
	private void ChangeTabColor(){
		// historyFlag false highlights the gift tab in white and greys the record tab; true does
		// the reverse.
		giftTabSprite.color			= ( historyFlag == false ) ? Color.white : Color.gray;
		giftTabLabel.color			= ( historyFlag == false ) ? Color.white : Color.gray;
		recordTabSprite.color		= ( historyFlag == true ) ? Color.white : Color.gray;
		recordTabLabel.color		= ( historyFlag == true ) ? Color.white : Color.gray;
	}

	//プレゼント一覧
	private void GetList(){
		//すでに開かれているなら処理しない
		if( !historyFlag ){
			// historyFlag starts true, so the call from Start passes; afterwards GetList only
			// proceeds when the history tab is showing.
			return;
		}

		historyFlag	= false;
		ChangeTabColor();

		//リストウィンドウを削除
		for( int i = 0; i < indexList.Count; i ++ ){
			// This tab's rows are rebuilt from the fresh reply, so the old ones are destroyed
			// first.
			Destroy( indexList[i].gameObject );
		}

		indexList.Clear();

		//スクロールを見えないようにする
		if( draggablePanel.GetComponent< SpringPanel >() != null ){
			// Stops any SpringPanel motion still running before the position is reset.
			draggablePanel.GetComponent< SpringPanel >().enabled = false;
		}

		//スクロールの座標と表示範囲をもとに戻す
		draggablePanel.transform.localPosition	= draggablePanelDefaultPosition;
		draggablePanel.clipOffset				= draggablePanelDefaultClipOffset;

		//表示していた項目を非表示にする
		HideIndexList( indexHistoryList );

		// Replacing jsonOperation makes any earlier pending reply stale for the check in the
		// callbacks.
		jsonOperation	= JsonManager.Create( "https://api.game-server.example/SmartBowling_2Web/rest/user/requestPresentList", GetListSuccess, "device_id", Global.deviceId );
        jsonOperation.Start();
	}

	private void GetListSuccess( JsonOperation jo ){
		// A reply to a request made before a tab switch is dropped; the field holds the operation
		// last started.
		if( jo != jsonOperation ){
			return;
		}

		Data	data	= jo.GetJson< Data >();

		CreateIndex( data, indexList );

		//取得済みのアイテムの箇所は見えないようにする
		for( int i = 0; i < indexList.Count; i ++ ){
			// Unclaimed presents have no get time, so that label is blanked.
			indexList[i].getTimeLabel.text	= string.Empty;
		}

		//プレゼントがあればNEWを表示
		bool newFlag	= indexList.Count > 0;
		// The active state only changes when it differs from newFlag.
		if( newLabel.gameObject.activeSelf != newFlag ){
			newLabel.gameObject.SetActive( newFlag );
		}

		if( indexList.Count > 0 ){
			// The preference is set to 1 when presents exist and is never set back to 0 here.
			PlayerPrefs.SetInt( "plesentIconActive", 1 );
		}
	}

	//プレゼント一覧
	private void GetHistory(){
		//すでに開かれているなら処理しない
		if( historyFlag ){
			return;
		}

		historyFlag	= true;
		ChangeTabColor();

		//リストウィンドウを削除
		for( int i = 0; i < indexHistoryList.Count; i ++ ){
			Destroy( indexHistoryList[i].gameObject );
		}

		indexHistoryList.Clear();

		//スクロールを見えないようにする
		if( draggablePanel.GetComponent< SpringPanel >() != null ){
			draggablePanel.GetComponent< SpringPanel >().enabled = false;
		}

		//スクロールの座標と表示範囲をもとに戻す
		draggablePanel.transform.localPosition	= draggablePanelDefaultPosition;
		draggablePanel.clipOffset				= draggablePanelDefaultClipOffset;

		//表示していた項目を非表示にする
		HideIndexList( indexList );

		jsonOperation	= JsonManager.Create( "https://api.game-server.example/SmartBowling_2Web/rest/user/requestPresentHistory", GetHistorySuccess, "device_id", Global.deviceId );
        jsonOperation.Start();
	}

	private void GetHistorySuccess( JsonOperation jo ){
		if( jo != jsonOperation ){
			return;
		}

		Data	data	= jo.GetJson< Data >();

		// Rows are appended to the history list, which GetHistory cleared beforehand.
		CreateIndex( data, indexHistoryList );

		for( int i = 0; i < indexHistoryList.Count; i ++ ){
			// Hide greys the row, removes its button and sets getFlag, so history rows cannot be
			// claimed.
			indexHistoryList[i].Hide();
			indexHistoryList[i].insertTimeLabel.text	= string.Empty;
		}
	}

	//表示しているリストを非表示にする
	private void HideIndexList( List< GiftIndex > hideIndexList ){
		for( int i = 0, max = hideIndexList.Count; i < max; i ++ ){
			if( hideIndexList[i] == null ){
				continue;
			}

			hideIndexList[i].gameObject.SetActive( false );
		}
	}

	//取得してきたリストから画面に表示する項目をインスタンス化する
	private void CreateIndex( Data data, List< GiftIndex > targetList ){
		// Unity's overloaded equality makes this true once the window is destroyed, so a late
		// reply creates nothing.
		if( this == null ){
			return;
		}

		// A null reply or missing list leaves targetList empty.
		if( data == null || data.present_list == null ){
			return;
		}

		//取得した一覧を複製し、座標をずらしてそれぞれのパネルにアタッチ
		for( int i = 0; i < data.present_list.Length; i ++ ){
			GiftIndex giftIndex								= GameObject.Instantiate( indexOriginal );
			giftIndex.transform.parent						= indexOriginal.transform.parent;
			giftIndex.transform.localScale					= indexOriginal.transform.localScale;
			// The offset uses the current count, so rows follow the template downward; the third
			// row (count 2) sits 210 below it.
			giftIndex.transform.localPosition				= indexOriginal.transform.localPosition + Vector3.down * indexHeight * targetList.Count;
			giftIndex.gameObject.SetActive( true );

			giftIndex.textLabel.text						= data.present_list[i].userMessage;
			giftIndex.insertTimeLabel.text					= data.present_list[i].insertDatetime;
			giftIndex.getTimeLabel.text						= data.present_list[i].presentGetTime;
			giftIndex.id									= data.present_list[i].id;
			giftIndex.presentType							= data.present_list[i].presentType;
			giftIndex.elementId								= data.present_list[i].elementId;
			giftIndex.elementVolume							= data.present_list[i].elementVolume;
			giftIndex.getCountLabel.text					= giftIndex.elementVolume.ToString();
			BuyDiamondWindow.SetSpriteName( giftIndex.icon, (BuyDiamondWindow.Category)giftIndex.presentType, giftIndex.elementId );

			// An empty sprite name marks an unsupported item; the row gets a notice and loses its
			// claim button.
			if( string.IsNullOrEmpty( giftIndex.icon.spriteName ) ){
				BuyDiamondWindow.NotSupport( giftIndex.icon, giftIndex.textLabel );
				Destroy( giftIndex.getButton.gameObject );
			}

			targetList.Add( giftIndex );
		}
	}

	//ボタンが押されたときの実行
	private void ClickOpenButton(){
		giftTabLabel.text		= ( MainManager.instance.GetLanguageIsJapanese ( true ) == false ) ? "GIFT" : "プレゼント";
		recordTabLabel.text		= ( MainManager.instance.GetLanguageIsJapanese ( true ) == false ) ? "RECORD" : "りれき";
		// GetList only refreshes here when the history tab was last shown; otherwise it returns at
		// once.
		messageWindow.openFlag	= true;
		GetList();
	}

	//JSONから取得してくる一覧のデータ
	[System.Serializable]
	public class Data{
		/// <summary>
		/// Field names match the reply's JSON keys for GetJson.
		/// </summary>
		[System.Serializable]
		public class Present{
			public int		id;
			public int		userId;
			public int		senderId;
			public int		presentType;
			public int		elementId;
			public int		elementVolume;
			public int		isPending;

			public string	insertDatetime;
			public string	presentGetTime;
			public string	userMessage;
		}

		private int			page_max;
		public Present[]	present_list;
	}

	//取得したデータ(ログボからパクってる)
	public GameObject		openButton;
	public UISprite			newLabel;
}
