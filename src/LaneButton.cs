/*
 * Represents one lane choice button. Init sets the lane index, a 1-based sprite name and the lock
 * state. Update shows the check while the saved lane equals laneNum plus 100. A click saves the
 * lane if unlocked, otherwise shows the collections needed.
 */
using UnityEngine;

public class LaneButton : MonoBehaviour {

	public UISprite		sprite;
	public GameObject 	check;
	public GameObject 	lockIcon;
	public MessageWindow errorWindow;
	public UILabel		messageLabel;

	public int			laneNum;
	
	/// レーンの最大数
	public const int	LaneMax						= 6;

	/// 開放するのに必要なコレクション数
	public static int[]		openCollectionList	= new int[]
	{
		0,
		3,
		10,
		20,
		30,
		40,
	};
	public void Init( int num, bool lockflag ){
		laneNum						= num;
		// Lane 0 uses "lane_icon_1".
		sprite.spriteName			= "lane_icon_" + (laneNum + 1) ;
		lockIcon.SetActive( lockflag );
		if ( lockflag )  {
			sprite.color  = Color.gray;
		}
	}

	// Update is called once per frame
	void Update () {
		// Saved lane values carry an offset of 100; saved 102 checks lane 2.
		check.SetActive( SaveData.instance.data.laneNum - 100 == laneNum );
	}

	private void OnClick(){
		if ( !lockIcon.activeSelf ) {
			SaveData.instance.data.laneNum	= laneNum + 100;
		}
		else{
			messageLabel.text					= ( MainManager.Japanese(false) == false ) ? "It collected " + openCollectionList[laneNum] + " collections" : "コレクションを\n" + openCollectionList[laneNum] + "個集めてね！";
			errorWindow.Open();
		}
	}
}
