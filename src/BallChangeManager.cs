/*
 * Builds the ball picker on start by cloning a template button once per ball into a grid, then
 * hiding the template.
 */
using UnityEngine;

public class BallChangeManager : MonoBehaviour {

	public BallButton baseButton;

	void Start () {
		int collectionNum = SaveData.instance.oRMAccess.GetCollectionNum ();

		for(int index=0;index<BallButton.BallMax;index++){
			BallButton newButton = Instantiate (baseButton);
			newButton.transform.parent = baseButton.transform.parent;
			newButton.transform.localScale = Vector3.one;
			// Three columns 125 apart, rows going down: index 4 sits at +125, -125 from the
			// template.
			newButton.transform.localPosition = new Vector3 (baseButton.transform.localPosition.x+(index%3)*125,baseButton.transform.localPosition.y+(index/3)*-125,baseButton.transform.localPosition.z);
			// A ball is locked while its threshold exceeds the collected count: with 5 collected,
			// index 4 (needs 5) is open and index 5 (needs 6) stays locked.
			newButton.Init (index,BallButton.openCollectionList[index] > collectionNum);
		}
		baseButton.gameObject.SetActive (false);
	}
}
