/*
 * Draws touch feedback on the StageSelect000 scene. A new single touch places a sprite and the
 * main particle at the touch point and restarts a scale tween. While the finger stays down, a pool
 * of cloned particle systems replays in turn at the touch position. When nothing is touched,
 * activeFalse stays active only while some particle is still playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchParticle : MonoBehaviour {

	/// <summary>
	/// Pool size including particleBase itself; it also divides the lifetime to space out the pool
	/// replays.
	/// </summary>
	private const int ParticleMax = 20;
	public Camera touchCamera;
	public GameObject activeFalse;
	public GameObject move;
	public UISprite sprite;
	public TweenScale tweenScale;
	public ParticleSystem particle;
	public ParticleSystem particleBase;

	private Vector3 touchPos;

	private bool touchFlag;
	private bool touchDownFlag;

	private float timer;
	private float particleChangeTime;
	private int index;
	private List<ParticleSystem> particleList = new List<ParticleSystem>();
	private Touch touch;

	void Start () {
		ParticleSystem addparticle = null;

		// クリア
		particleList.Clear ();

		// 最初のパーティクルを追加
		particleBase.gameObject.SetActive (true);
		particleList.Add (particleBase);
		particleBase.name = "Particle_0";

		// パーティクルの交互に出す間隔を計算
		particleChangeTime = particleBase.startLifetime / ParticleMax;

		// パーティクルを複製
		for (int i=1; i < ParticleMax; i++) {
			// 生成
			addparticle = Instantiate (particleBase);
			addparticle.name = "Particle_" + i;
			// Clones take the base's parent and local transform so they render in the same space.
			addparticle.transform.parent = particleBase.transform.parent;
			addparticle.transform.localPosition = particleBase.transform.localPosition;
			addparticle.transform.localScale = particleBase.transform.localScale;
			addparticle.transform.localEulerAngles = particleBase.transform.localEulerAngles;

			particleList.Add (addparticle);
		}		
	}

	void Update () {
		if (Application.loadedLevelName != "StageSelect000") {
			return;
		}

		touchFlag = false;
		touchDownFlag = false;

		// タッチされているか
		if (Input.touchCount > 0) {
			touch = Input.GetTouch (0);
			touchFlag = true;
			touchPos = touch.position;

			// A press counts only when it is the sole touch and has just begun, so multi-touch
			// does not restart the effect.
			if (Input.touchCount == 1 && touch.phase == TouchPhase.Began) {
				touchDownFlag = true;
			}
		}

		if (touchFlag || touchDownFlag) {
			// After this conversion touchPos holds a world point, used for every placement below.
			touchPos = touchCamera.ScreenToWorldPoint (touchPos);
		} else {
			//パーティクル再生が終わったら
			bool anyPlaying = this.particle.isPlaying;

			// The main particle or any pooled one still playing keeps activeFalse shown; null
			// entries are skipped.
			for (int i=0, max = particleList.Count; i < max; i++) {
				if (particleList[i] == null) {
					continue;
				}

				if (particleList[i].isPlaying) {
					anyPlaying = true;
					break;
				}
			}

			// 表示非表示
			activeFalse.SetActive (anyPlaying );
		}

		// 押された最初にパーティクル発生
		if (touchDownFlag) {
			move.transform.position = touchPos;
			activeFalse.SetActive (true);

			sprite.alpha = 0.75f;
			tweenScale.ResetToBeginning ();
			tweenScale.PlayForward ();

			particle.Clear ();
			particle.Play ();
		}

		// 押されて途中から別のパーティクル発生させる
		if (touchFlag) {
			// Pool replays start only once the main particle passes half its lifetime, then one
			// fires every particleChangeTime seconds.
			if (particle.time >= particle.startLifetime / 2.0f) {
				if (particleList.Count > 0) {
					timer += Time.deltaTime;
					if (timer >= particleChangeTime) {
						timer = 0.0f;

						if (particleList.Count > index) {
							if (particleList[index] != null) {
								particleList[index].transform.position = touchPos;
								particleList[index].Clear ();
								particleList[index].Play ();
							}
						}

						// index wraps to 0 after the last system, so the pool is reused
						// round-robin.
						index++;
						if (index >= particleList.Count) {
							index = 0;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the sprite fully transparent; the next press sets it back to 0.75.
	/// </summary>
	public void EndTween () {
		sprite.alpha = 0.0f;
	}
}
