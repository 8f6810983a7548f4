using UnityEngine;

/// <summary>
/// The load cover: fades out (alpha 0 to 1) and then lets Global.scene swap the scene root, fades
/// in (1 to 0) and then lets it hide this object.
/// </summary>
public class LoadManager : MonoBehaviour {

	public UIPanel panel;
	public UISprite sprite;
	//フェード時間（秒）
	public float fadeTime = 0.5f;

	private float alpha;
	//1:フェードアウト -1:フェードイン 0:停止
	private int fade;

	public void StartFadeOut() {
		alpha = 0f;
		fade = 1;
		SetAlpha();
	}

	public void StartFadeIn() {
		alpha = 1f;
		fade = -1;
		SetAlpha();
	}

	void Update() {
		if (fade == 0) {
			return;
		}
		alpha += fade * (fadeTime > 0f ? Time.deltaTime / fadeTime : 1f);
		if (fade > 0 && alpha >= 1f) {
			alpha = 1f;
			SetAlpha();
			// Cleared before the call, since FinishFadeOut starts the fade-in at once.
			fade = 0;
			Global.scene.FinishFadeOut();
		} else if (fade < 0 && alpha <= 0f) {
			alpha = 0f;
			SetAlpha();
			fade = 0;
			Global.scene.FinishFadeIn();
		} else {
			SetAlpha();
		}
	}

	private void SetAlpha() {
		if (panel != null) {
			panel.alpha = alpha;
		}
		if (sprite != null) {
			sprite.alpha = alpha;
		}
	}
}
