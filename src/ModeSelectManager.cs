/*
 * Hides the mode window at start, then once openTimer's 0.2 seconds have run down while its
 * openFlag is false, sets openFlag. One handler loads the StageSelect000 scene; another clears
 * RankingManager's stage-select flag.
 */
using UnityEngine;

public class ModeSelectManager : MonoBehaviour {

	//1人と2人を選択する画面
	public TouchMessage		stageButton;
	//ログインがされていない場合の表示
	public GameObject		defaultButtons;
	//ログインされている場合の表示
	public GameObject		loginButtons;
	//1人と2人を選択する画面
	public MessageWindow	window;

	//メニュー選択時の開閉用
	private float			openTimer				= 0.2f;

    void Start () {
		InitStageButton();
		window.gameObject.SetActive( false );
	}

	void Update(){
		if( !window.openFlag ){
			// The timer is never reset, so later closes set openFlag again on the next frame.
			openTimer	-= Time.deltaTime;
			if( openTimer <= 0.0f ){
				window.openFlag	= true;
			}
		}
	}

	private void InitStageButton(){
	}

	private void FacebookLoginFinish(){
		SceneManager2.instance.Load( "StageSelect000" );
	}

	private void SetRankingToTitle(){
		RankingManager.stageSelectToRankingFlag = false;
	}
}
