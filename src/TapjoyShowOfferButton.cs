/*
 * Chooses between two offer walls on click: for Japanese users, a random roll under the reward
 * entry's caRewardPercentage opens the CARWall set up with the player's user id, and every other
 * case opens the Tapjoy wall through TapjoyPlacement.ShowWall.
 */
using System;
using UnityEngine;

public class TapjoyShowOfferButton : MonoBehaviour {
	[SerializeField]
	DiamondShop.TapjoyPlace tapjoyPlace;		// タップジョイの起動回数格納場所

	void OnClick () {
		// tapjoyPlace indexes the reward list; an index past its end makes the click do nothing.
		if (DiamondShop.TapjoyAndCARewardList.Count <= (int)tapjoyPlace) {
			return;
		}

		// The integer Range(0, 100) yields 0 to 99, so a percentage of 30 opens the CARWall on 30
		// of every 100 rolls.
		if (Utility.Japanese && UnityEngine.Random.Range(0, 100) < DiamondShop.TapjoyAndCARewardList[(int)tapjoyPlace].caRewardPercentage) {
			// 確率に入っていたらCARを開く

			// タップジョー広告が開いていない
			if (TapjoyPlacement.Show) {
				return;
			}

			//セーブデータがなし
			if (SaveData.instance == null ||
				SaveData.instance.data == null ||
				SaveData.instance.data.user_id <= 0) {
				// No wall opens without a positive user id, since that id is passed as the wall's
				// user key.
				return;
			}

			CARWall.setTitle("わんこ");
			CARWall.setBackButton("戻る");
			CARWall.setButtonGravity(CARWall.GRAVITY_RIGHT);
			CARWall.setBkColor("#ff0000");

			CARWall.setUserKey(SaveData.instance.data.user_id.ToString());  //#3番目をアプリが持つユーザーIDに変更

			CARWall.setApiKey("YOUR_CAR_API_KEY");
			CARWall.setAppKey("YOUR_CAR_APP_KEY");
			CARWall.setMediaId("YOUR_MEDIA_ID");
			CARWall.setMediaOwnerId("YOUR_MEDIA_OWNER_ID");
			CARWall.setLoadingMsg("Now loading...");
			CARWall.setUrl("http://car.mobadme.jp/spg/spnew/YOUR_MEDIA_OWNER_ID/YOUR_MEDIA_ID/index.php");
			CARWall.execute();
		} else {
			// 全世界向け広告を開く
			TapjoyPlacement.ShowWall ();
		}
	}
}
