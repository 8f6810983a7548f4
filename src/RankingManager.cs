using UnityEngine;

/// <summary>
/// The ranking screen; the flag says it was entered from stage select.
/// </summary>
public class RankingManager : MonoBehaviour {

	public static bool stageSelectToRankingFlag;
}
