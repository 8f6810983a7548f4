/*
 * Builds and runs the three-star result display. InitStar clones the star, new-star and frame
 * templates three times each and lays them out left, center and right. It then calls
 * SetStarParticle, which flags the last and newly earned stars and starts their tweens. Each
 * Update reveals the next earned star after starDiray seconds and shows the frame after the same
 * delay. StartNewStarTween is a separate call that activates the copies SetStarParticle marked as
 * new.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarManager : MonoBehaviour
{
	public StarBase starBase;
	public StarBase newStarBase;

	public GameObject starFrame;
	public UISprite starFrameBase;

	[HideInInspector]
	public int starTotal = 0;

	[HideInInspector]
	public int prevStarTotal = 0;

	public bool newStarFlag;

	private List<StarBase> starList = new List<StarBase> ();
	private List<UISprite> starFrameList = new List<UISprite>();

	private List<StarBase> newStarList = new List<StarBase> ();

	private Vector3 pos = new Vector3 ();
	private Vector3 rot = new Vector3 ();

	/// <summary>
	/// This is the delay in seconds between star reveals and before the frame appears, and InitStar
	/// sets it to 1.
	/// </summary>
	private float starDiray = 0.0f;
	private float starTimer = 0.0f;

	/// <summary>
	/// It accumulates only while starFrame is hidden and is not reset by InitStar.
	/// </summary>
	private float wakuTimer = 0.0f;

	/// <summary>
	/// It counts the stars revealed so far and is the index of the next star to show.
	/// </summary>
	private int starCount = 0;

	void Start ()
	{

	}

	void Update ()
	{
		UpdateStar ();
	}
		
	public void InitStar (int starTotal, int prevStarTotal)
	{
		this.starTotal = starTotal;
		this.prevStarTotal = prevStarTotal;

		starTimer = 0.0f;
		starCount = 0;

		starDiray = 1.0f;

		// The template is hidden before cloning, so the star clones start inactive and UpdateStar
		// reveals them one by one.
		starBase.gameObject.SetActive (false);

		starFrame.SetActive (false);

		for (int i = 0; i < 3; i++) {

			starList.Add (Instantiate (starBase));

			pos = starBase.transform.localPosition;
			// For i = 0, 1, 2 the x multiplier is 1, 0, -1 and the y multiplier is 1, 0, 1. A
			// template at (-100, 20) gives (-100, 20), (0, 0) and (100, 20), which mirrors the
			// side stars around a centered middle one.
			pos.x = pos.x * (1 - i);
			pos.y = pos.y * (i == 1 ? 0 : 1);

			rot = starBase.transform.localEulerAngles;
			// The tilt mirrors the same way, so a z of 15 becomes 15, 0 and -15.
			rot.z = rot.z * (1 - i);

			// Local scale, rotation and position are applied after reparenting, so they are
			// relative to the template's parent.
			starList [i].transform.parent = starBase.transform.parent;
			starList [i].transform.localScale = starBase.transform.localScale;
			starList [i].transform.localEulerAngles = rot;
			starList [i].transform.localPosition = pos;
			starList [i].name = "Star_" + (i + 1);

			newStarList.Add (Instantiate (newStarBase));

			newStarList [i].transform.parent = newStarBase.transform.parent;
			newStarList [i].transform.localScale = newStarBase.transform.localScale;
			newStarList [i].transform.localEulerAngles = rot;
			newStarList [i].transform.localPosition = pos; 
			newStarList [i].name = "NewStar_" + (i + 1);

			starFrameList.Add (Instantiate (starFrameBase));

			starFrameList [i].transform.parent = starFrameBase.transform.parent;
			starFrameList [i].transform.localScale = starFrameBase.transform.localScale;
			starFrameList [i].transform.localEulerAngles = rot;
			starFrameList [i].transform.localPosition = pos; 
			starFrameList [i].name = "StarFrame_" + (i + 1);

		}

		starFrameBase.gameObject.SetActive (false);

		// This must run after the loop because it indexes the lists just filled.
		SetStarParticle ();
	}

	void SetStarParticle ()
	{
		for (int i = 0, max = starList.Count; i < max; i++) {
			// With starTotal 0 no star is flagged last, so no completion callback is ever sent.
			if (i == starTotal - 1) {
				starList [i].last = true;
			}
			// Index 1 is the center star and gets the larger target scale.
			starList [i].SetParticle (i == 1);
		}

		for (int i = 0, max = newStarList.Count; i < max; i++) {
			
			if (i == starTotal - 1) {
				newStarList [i].last = true;
			}

			// A star counts as new if it is within the current total but beyond the previous one.
			// With prev 1 and total 3, indices 1 and 2 qualify and index 0 does not (0 + 1 > 1 is
			// false).
			if (i < starTotal && i + 1 > prevStarTotal) {
				newStarList [i].newStar = true;
				newStarList [i].star.color = Color.cyan;
				// This is only ever set to true here. It stays true once any star is new.
				newStarFlag = true;
			}

			// The move tween starts on every copy, new or not.
			newStarList [i].SetNewStartParticle ();
		}

		SetStarWakuTween ();
	}

	public void StartNewStarTween ()
	{
		for (int i = 0, leng = newStarList.Count; i < leng; i++) {
			if (newStarList [i].newStar) {
				// Copies that are not new are left in whatever active state they already had.
				newStarList [i].gameObject.SetActive (true);
			}
		}
	}

	private void SetStarWakuTween ()
	{
		// The frame's scale tween starts at InitStar, although UpdateStar only shows the frame
		// after starDiray.
		iTween.ScaleTo (starFrame, iTween.Hash (
				"x", 1,
				"y", 1,
				"islocal", true,
				"time", 0.5f,
				"easetype", iTween.EaseType.easeOutBounce
		));
	}

	private void UpdateStar ()
	{
		if (starCount < starTotal) {
			starTimer += Time.deltaTime;

			// With starDiray 1, stars appear at about 1 s, 2 s and 3 s. Resetting the timer to 0
			// drops any overshoot.
			if (starTimer > starDiray) {
				starList [starCount].gameObject.SetActive (true);
				starCount++;
				starTimer = 0;
			}
		}

		// After the timer passes starDiray the frame becomes active, and this branch stops
		// running.
		if (!starFrame.activeSelf) {
			wakuTimer += Time.deltaTime;
			if (wakuTimer > starDiray) {
				starFrame.SetActive (true);
			}
		}
	}
}
