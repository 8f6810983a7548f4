using UnityEngine;

using ObveZa.MonoBehaviour.WWW.Json;

public class GiftIndex : MonoBehaviour {

	public UILabel		textLabel;
	public UILabel		insertTimeLabel;
	public UILabel		getTimeLabel;
	public UILabel		getCountLabel;

	public UISprite		icon;
	public UISprite		background;

	public TouchMessage	getButton;

	public int			id;
	public int			presentType;
	public int			elementId;
	public int			elementVolume;
	public int			isPending;

	public bool			getFlag;

	private JsonOperation		jsonOperation;

	// Use this for initialization
	void Start () {
		UILabel label = null;
		if( getButton != null ){
			label = getButton.GetComponentInChildren< UILabel > ();
		}

		if( label != null ){
			label.text		= ( MainManager.instance.GetLanguageIsJapanese ( true ) == false ) ? "Get" : "受け取る";
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	//ボタンが押されたとき実行
	void OnClick(){
		// The claim is sent first, then the entry is greyed out in the same click.
		GetGift();
		Hide();
	}

	//アイテムを獲得し、PHPにとりに行ったよと報告
	void GetGift(){
		// Reports the claimed present id with this device's id so the server can mark it as
		// received; the item is granted once the server has answered, so a lost claim leaves the
		// present listed to claim again.
		jsonOperation	= JsonManager.Create( "https://api.game-server.example/SmartBowling_2Web/rest/user/requestPresentItem", jo =>
			BuyDiamondWindow.GetItem( (BuyDiamondWindow.Category)presentType, elementId, elementVolume, 0, true ),
			"device_id", Global.deviceId, "present_id", id.ToString() );
		jsonOperation.Start();
	}

	//非表示みた目にする
	public void Hide(){
		// Greyed colours and a set getFlag mark the entry as claimed; the button is destroyed so
		// it cannot be pressed twice.
		icon.color			= new Color( 0.5f, 0.5f, 0.5f, 1.0f );
		background.color	= new Color( 0.5f, 0.5f, 0.5f, 1.0f );
		Destroy( getButton.gameObject );
		getFlag				= true;
	}
}
