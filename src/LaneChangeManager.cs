/*
 * Clones baseButton into LaneMax lane buttons laid out in a two-column grid 220 apart, locks each
 * one whose threshold exceeds the collection count, then hides the template.
 */
using UnityEngine;

public class LaneChangeManager : MonoBehaviour {
	public LaneButton	baseButton;
	// Use this for initialization
	void Start () {
		//基準になるボタンをコピーして陰
		int collectionNum = SaveData.instance.oRMAccess.GetCollectionNum();
		for ( int i = 0 ; i < LaneButton.LaneMax; i ++ ) {
			LaneButton laneButton = GameObject.Instantiate(baseButton);
			laneButton.transform.parent = baseButton.transform.parent;
			laneButton.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
			// i=3 gives column 1 and row 1: 220 right and 220 down.
			laneButton.transform.localPosition	= new Vector3(baseButton.transform.localPosition.x + (i % 2 ) * 220, baseButton.transform.localPosition.y + (i / 2)* -220, baseButton.transform.localPosition.z);
			// With 10 collections, lanes 0 to 2 (thresholds 0, 3, 10) are unlocked.
			laneButton.Init(i, LaneButton.openCollectionList[i] > collectionNum );
		}
		//基準のボタンは非表示
		baseButton.gameObject.SetActive( false );
	}
}
