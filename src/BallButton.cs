/*
 * Represents one ball icon in a picker: clicking an unlocked icon saves its ball as the choice,
 * and clicking a locked one opens a window naming the collection count needed.
 */
using UnityEngine;

public class BallButton : MonoBehaviour {

	public static int[] openCollectionList = new int[]{0,1,2,4,5,6,7,8,9,11,13,15,17,19,21,23,25,27,29,31,33,35,37,39};
	public const int BallMax = 23;

	public UISprite sprite;
	public GameObject check;
	public GameObject lockIcon;
	public MessageWindow errorWindow;
	public UILabel messageLabel;

	public int ballNum;

	// Use this for initialization
	public void Init (int num,bool lockflag) {
		ballNum = num;
		sprite.spriteName = "ball_icon_" +(ballNum+1);

		lockIcon.SetActive (lockflag);
		if (lockflag) {
			sprite.color = Color.gray;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Saved ball numbers are one-based, so the button with index 0 shows its check when the
		// saved value is 1.
		check.SetActive (SaveData.instance.data.ballNum-1 == ballNum);
	}

	void OnClick(){
		if (!lockIcon.activeSelf) {
			SaveData.instance.data.ballNum = ballNum+1;
		}else{
			messageLabel.text = MainManager.Japanese(false)?"コレクションを\n"+openCollectionList[ballNum]+"個集めてね！":"It collected "+openCollectionList[ballNum]+" collections";
			errorWindow.Open ();
		}
	}
}
