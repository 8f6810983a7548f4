using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The login bonus roulette. The login bonus reply fills the statics before the roulette shows.
/// </summary>
public class RouletteManager : MonoBehaviour {

	//ルーレットの項目（サーバーから）
	[System.Serializable]
	public class RouletteList {
		public int category;
		public int item_id;
		public int volume;
		public int percentage;
	}

	public static bool RouletteBonusFlag;
	public static List<RouletteList> roulette_list = new List<RouletteList>();
	//確率を均等に表示する
	public static bool DispPercentageEqualFlag;
}
