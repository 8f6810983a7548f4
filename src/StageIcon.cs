using UnityEngine;

/// <summary>
/// A stage on the map. Its object is named by the stage number ("001"), as Dog finds it.
/// </summary>
public class StageIcon : MonoBehaviour {

	//0のときはオブジェクト名の番号
	public int stageNumber;

	//宝箱
	public bool treasureFlag;
	public bool catFlag;
	public BuyDiamondWindow.Category treasureCategory = BuyDiamondWindow.Category.None;
	public int treasureNum;

	/// <summary>
	/// Makes this the current stage, which the ready window then shows.
	/// </summary>
	public void SetStageData() {
		int number = stageNumber;
		if (number <= 0) {
			int.TryParse(gameObject.name, out number);
		}
		WorldManager.SetStageNumber(number);
	}
}
