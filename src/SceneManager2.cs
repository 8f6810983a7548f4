/*
 * A persistent singleton that fades a panel out, loads the next scene asynchronously while the
 * screen is covered, and then fades back in. Each Update calls the step that updateFunc holds,
 * which is fade-out, idle or fade-in. The load coroutine waits for sceneChangeTiming, which
 * fade-out sets once the panel is fully opaque, before it lets the scene activate.
 */
using UnityEngine;
using System;
using System.Collections;

public class SceneManager2 : MonoBehaviour {
	public GameObject loading;
	public UIPanel fadeSprite;
	public float fadeTime;
	private float fadeTimer = 0;
	private Action updateFunc;
	private string nextSceneName = null;
	private AsyncOperation asyncOperation;
	private bool sceneChangeTiming = false;

	public static SceneManager2 instance { get; private set; }

	void Awake () {
		if (instance != null) {
			// A second copy destroys only this component, not its GameObject, while the first copy
			// survives scene loads.
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		updateFunc = UpdateFadein;
		
		// Starting at fadeTime means full opacity, so the first scene begins with a fade-in.
		fadeTimer = fadeTime;
		
		if(!fadeSprite) {
			Debug.LogError("fadeSprite");
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		updateFunc();
	}
	
	void UpdateDummy() {
	}

	void UpdateFadeout() {
		fadeTimer += Time.deltaTime;
		// Alpha runs from 0 to 1 over fadeTime; for example, with fadeTime 0.5, after 0.25 seconds
		// the alpha is 0.5.
		fadeSprite.alpha = fadeTimer / fadeTime;
		if (fadeTimer < fadeTime) return;
		//enable scene change
		fadeTimer = fadeTime;
		updateFunc = UpdateDummy;
		sceneChangeTiming = true;
	}
	void UpdateFadein() {
		fadeTimer -= Time.deltaTime;
		fadeSprite.alpha = fadeTimer / fadeTime;
		if (fadeTimer > 0f) return;
		fadeTimer = 0f;
		updateFunc = UpdateDummy;
		loading.SetActive(false);
		MainManager.instance.DisplayFillter = false;
	}

	public void Load(string sceneName) {
		// A pending nextSceneName blocks further loads until the coroutine finishes.
		if (!string.IsNullOrEmpty(nextSceneName)) return;
		// Resetting timeScale keeps Time.deltaTime nonzero, so the fade can advance even when the
		// game was paused.
		Time.timeScale = 1f;
		nextSceneName = sceneName;
		StartCoroutine(LoadCoroutine());
		updateFunc = UpdateFadeout;
		loading.SetActive(true);
		MainManager.instance.DisplayFillter = true;
	}

	public IEnumerator LoadCoroutine() {
		asyncOperation = Application.LoadLevelAsync(nextSceneName);
		// Holding activation keeps the old scene on screen until the fade-out has finished.
		asyncOperation.allowSceneActivation = false;
		while(!sceneChangeTiming) yield return null;
		sceneChangeTiming = false;
		asyncOperation.allowSceneActivation = true;
		while(!asyncOperation.isDone) yield return null;
		nextSceneName = null;
		updateFunc = UpdateFadein;
	}
}
