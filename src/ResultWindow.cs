/*
 * Shows a result screen: Awake hides it, Open reactivates it and starts a fade, and Update raises
 * the logo's alpha each frame until it reaches 1, then fills in the score and opens the window.
 * resultLogoFade is the shared flag that marks a fade in progress.
 */
using UnityEngine;

public class ResultWindow : MonoBehaviour
{
	public Score score = null;

	public UILabel	scoreLabel;

	public UISprite	resultLogo;
	public bool resultLogoFade;
	public bool rankingSendFlag;

	public Window	window;
	public GameObject Filter;

	public TouchMessage retryButton;
	public UISprite		retryLogo;

	void Awake()
	{
		InitOpenAnimation();
	}	

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateOpenAnimation();
	}


	public void InitOpenAnimation()
	{
		if(gameObject.activeSelf)
		{
			// Deactivating the object also stops Update, so no fade advances until Open
			// reactivates it.
			gameObject.SetActive(false);
			Filter.gameObject.SetActive(false);
		}

		if(resultLogo != null)
		{
			resultLogo.alpha = 0;
			resultLogoFade	= false;
		}

		window.Init();
	}
	
	void UpdateOpenAnimation()
	{
		if(resultLogo != null)
		{
			if(resultLogoFade == true)
			{
				// Alpha grows by elapsed seconds, so from 0 it reaches 1 after about one second,
				// for example sixty frames of 1/60 s.
				resultLogo.alpha += Time.deltaTime;
				
				if(resultLogo.color.a >= 1)
				{
					resultLogoFade = false;
					ResultFadeFinish();
				}
			}
		}
		else if(resultLogoFade == true)
		{
			// Without a logo the window opens on the first frame after Open.
			resultLogoFade = false;
			ResultFadeFinish();
		}
	}
	
	public void Open()
	{
		// A repeated Open during a running fade is ignored rather than restarting it.
		if(resultLogoFade == true)
			return;
		
		resultLogoFade = true;
		
		if(gameObject.activeSelf == false)
			gameObject.SetActive(true);
		
		if(Filter.gameObject.activeSelf == false)
			Filter.gameObject.SetActive(true);
		
		// With timeScale 0, deltaTime would be 0 and the fade would never finish.
		Time.timeScale	= 1;
	}
	
	void ResultFadeFinish()
	{
		if(scoreLabel != null)
		{
			// score must be assigned whenever scoreLabel is set.
			scoreLabel.text = score.currentValue.ToString();
		}

		window.Open();
	}

}
