using UnityEngine;

/// <summary>
/// The life heart of the ready window: PlayAnimation spends one life unless the play is free,
/// flies the heart to the button and then sends the method to the target.
/// </summary>
public class Heart : MonoBehaviour {

	//ライフ購入時のアニメーション用
	public static bool BuyHeartAnimeFlag;

	//アニメーション時間（秒）
	public float animeTime = 0.5f;

	private bool freeFlag;
	private bool playFlag;
	private float timer;
	private GameObject target;
	private string methodName;
	private Transform button;
	private Vector3 startPos;

	//ライフを使わずにプレイできる
	public void Free() {
		freeFlag = true;
	}

	public void PlayAnimation(GameObject target, string methodName, GameObject button, bool free) {
		// The game's own life counter; it saves the record at once.
		if (!free && !freeFlag) {
			SaveData.AddChancePoint(-1);
		}

		this.target = target;
		this.methodName = methodName;
		this.button = button != null ? button.transform : null;
		startPos = transform.position;
		timer = 0f;
		playFlag = true;
		gameObject.SetActive(true);
	}

	void Update() {
		if (!playFlag) {
			return;
		}
		timer += Time.deltaTime;
		float rate = animeTime > 0f ? Mathf.Clamp01(timer / animeTime) : 1f;
		if (button != null) {
			transform.position = Vector3.Lerp(startPos, button.position, rate);
		}
		if (rate < 1f) {
			return;
		}
		playFlag = false;
		if (target != null) {
			target.SendMessage(methodName);
		}
	}
}
