/*
 * Animates one star on the result row. SetParticle bounces the star sprite up to its target scale.
 * SetNewStartParticle slides the object to moveTarget, and iTween then calls FinishNewStarTween by
 * name, which spins rotateObject, shrinks scaleObject to zero and hides the bonus particle. The
 * onComplete callback is passed on, and the heart particle plays, only when StarManager has
 * flagged this star as last and a callback name is set, so a single star reports that the sequence
 * has finished.
 */
using UnityEngine;

public class StarBase : MonoBehaviour
{
	/// <summary>
	/// Side stars bounce to local scale 0.4 and the center star to 0.44.
	/// </summary>
	const float defaultScale = 0.4f;
	const float defaultScaleCenter = 0.44f;

	public UISprite star;

	public StarManager starManager;
	public GameObject scaleObject;
	public GameObject rotateObject;
	public GameObject moveTarget;
	public GameObject onCompleteTarget;
	public string onComplete;

	public ParticleSystem bonusParticle;

	public ParticleSystem heartParticle;

	/// <summary>
	/// StarManager sets this on the star at index starTotal - 1, and it decides whether the final
	/// tween carries the callback.
	/// </summary>
	[HideInInspector]
	public bool last = false;

	/// <summary>
	/// StarManager.StartNewStarTween reads this to decide which copies to activate.
	/// </summary>
	[HideInInspector]
	public bool newStar = false;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	public void SetParticle (bool center)
	{
		// The callback is attached only for the last star and only when a method name is present.
		// Any other star gets the same bounce with no completion message.
		if (last && onCompleteTarget != null && onComplete != null && onComplete != string.Empty) {
			iTween.ScaleTo (star.gameObject, iTween.Hash (
				"x", !center ? defaultScale : defaultScaleCenter,
				"y", !center ? defaultScale : defaultScaleCenter,
				"islocal", true,
				"time", 1.2f,
				"easetype", iTween.EaseType.easeOutBounce,
                                "oncompletetarget", onCompleteTarget,
				"oncomplete", onComplete
		));
		} else {
			iTween.ScaleTo (star.gameObject, iTween.Hash (
				"x", !center ? defaultScale : defaultScaleCenter,
				"y", !center ? defaultScale : defaultScaleCenter,
				"islocal", true,
				"time", 1.2f,
				"easetype", iTween.EaseType.easeOutBounce
		));
		}
	}

	public void SetNewStartParticle ()
	{
		if (moveTarget != null) {
			// The destination is moveTarget's local position minus the StarManager's local
			// position, for example target x 200 and manager x 50 give local x 150. With no
			// moveTarget there is no tween, so FinishNewStarTween is never reached.
			iTween.MoveTo (gameObject, iTween.Hash (
				"x", moveTarget.transform.localPosition.x - starManager.transform.localPosition.x,
				"y", moveTarget.transform.localPosition.y - starManager.transform.localPosition.y,
				"time", 0.75f,
				"islocal", true,
				"easetype", iTween.EaseType.easeInOutCubic,
				"oncompletetarget", gameObject,
				"oncomplete", "FinishNewStarTween"
		));
		}
	}

	/// <summary>
	/// iTween calls this by the string name given in SetNewStartParticle, so renaming it breaks the
	/// chain.
	/// </summary>
	public void FinishNewStarTween ()
	{
		bonusParticle.gameObject.SetActive (false);

		if (last && onCompleteTarget != null && onComplete != null && onComplete != string.Empty) {
			// The last star spins to 720 degrees over 0.3 s and then fires onComplete on
			// onCompleteTarget.
			iTween.RotateTo (rotateObject, iTween.Hash (
				"z", 720,
				"time", 0.3f,
				"oncompletetarget", onCompleteTarget,
				"oncomplete", onComplete
			));
			heartParticle.gameObject.SetActive (true);
			heartParticle.Play ();
		} else {
			iTween.RotateTo (rotateObject, iTween.Hash (
				"z", 720,
                                "time", 0.3f
			));
		}
		// Every star shrinks to zero over 1.5 s, whether or not it is last, which hides it after
		// the spin.
		iTween.ScaleTo (scaleObject, iTween.Hash (
			"x", 0,
			"y", 0,
			"z", 0,
                        "time", 1.5f
		));
	}
}
