using UnityEngine;

/// <summary>
/// Makes an icon breathe: its scale swells and shrinks around the scale it started with.
/// Destroying the component stops it at that scale.
/// </summary>
public class BreathMove : MonoBehaviour {

	//1秒あたりの呼吸回数
	public float speed = 1f;
	//拡大率の幅
	public float range = 0.05f;

	private Vector3 baseScale;
	private float time;

	void Start() {
		baseScale = transform.localScale;
	}

	void Update() {
		time += Time.deltaTime;
		transform.localScale = baseScale * (1f + Mathf.Sin(time * speed * 2f * Mathf.PI) * range);
	}

	void OnDestroy() {
		if (time > 0f) {
			transform.localScale = baseScale;
		}
	}
}
