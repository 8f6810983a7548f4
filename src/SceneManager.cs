/*
 * Switches scenes by showing one scene object at a time, behind a loader fade. SceneChange shows
 * the loader, starts its fade-out and stores the target scene. FinishFadeOut then activates the
 * matching scene object and starts the fade-in. FinishFadeIn hides the loader. Awake registers
 * this component in Global.scene.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	
	public Develop develop;
	
	public enum Scene {
		None,
		Main,
		Title,
		Game,
		Ranking
	}
	
	public const Scene INIT_SCENE = Scene.Title;
	
	[System.Serializable]
	public class SceneObject {
		public Scene scene;
		public GameObject gameObject;
		
		public SceneObject (GameObject gameObject, Scene scene) {
			this.gameObject = gameObject;
			this.scene = scene;
		}
		
		/// <summary>
		/// Returns the object only when this entry's scene equals the one asked for, and null
		/// otherwise.
		/// </summary>
		public GameObject IsChange (Scene scene) {
			if (this.scene != scene) {
				return null;
			} else {
				return this.gameObject;
			}
		}
	}
	
	[System.Serializable]
	public class Develop {
		
		public bool isDevelop;
		public Scene scene;
		
		public Develop (bool isDevelop, Scene scene) {
			this.isDevelop = isDevelop;
			this.scene = scene;
		}
	}
	
	public SceneObject[] sceneObject;
	
	public Scene scene;
	
	public LoadManager load;
	
	/// <summary>
	/// The one scene object that is detached to the root and active, or null before the first
	/// switch.
	/// </summary>
	private GameObject current;
	
	void Awake () {
		Global.scene = gameObject.GetComponent<SceneManager> ();
	}
	
	// Use this for initialization
	void Start () {
		InitSceneObject ();
	}
	
	//シーン配列の初期化
	private void InitSceneObject () {
		
		if (sceneObject == null) {
			return;
		}
		
		// Every listed scene starts parked under this manager and inactive, so only the chosen one
		// shows after the fade.
		for (int i = 0; i < sceneObject.Length; i++) {
			if (sceneObject [i] != null) {
				sceneObject [i].gameObject.transform.parent = transform;
				sceneObject [i].gameObject.SetActive (false);
			}
		}
		
		// If develop is null, neither branch runs and no scene is started. Otherwise the develop
		// scene is used when isDevelop is set, and a None value falls back to Title.
		if (develop != null && !develop.isDevelop) {
			if (this.scene == Scene.None) {
				this.scene = Scene.Title;
			}
			SceneChange (this.scene);
		} else if (develop != null && develop.isDevelop) {
			if (develop.scene == Scene.None) {
				develop.scene = Scene.Title;
			}
			SceneChange (develop.scene);
		}

	}
	
	//シーン遷移
	public void SceneChange (Scene scene) {
		
		// Without a loader the request is dropped before scene is stored, so the switch never
		// happens.
		if (load == null) {
			return;
		}
		
		load.gameObject.SetActive (true);
		load.StartFadeOut ();
			
		// Stored only here, and read by SetScene once the fade-out finishes.
		this.scene = scene;
			
	}
	
	//現在のシーン取得
	private void SetScene () {
		
		if (sceneObject == null) {
			return;
		}

		// The first entry whose scene matches wins, and if none match, the current object stays
		// shown.
		for (int i = 0; i < sceneObject.Length; i++) {
			if (sceneObject [i] != null) {			
				GameObject gameObject = sceneObject [i].IsChange (this.scene);
				if (gameObject != null) {
					ChangeSceneObject (gameObject);
					this.scene = sceneObject [i].scene;
					return;
				}
			}
		}
	}
	
	private void ChangeSceneObject (GameObject gameObject) {
		if (current != null) {
			current.transform.parent = transform;
			// A parked scene goes back under the manager, shrunk to 0.0001 scale and deactivated.
			current.transform.localScale = Vector3.one * 0.0001f;
			current.SetActive (false);
		}
				
		// The new scene is detached to the root at unit scale before being activated.
		gameObject.transform.parent = null;
		gameObject.transform.localScale = Vector3.one;
		gameObject.SetActive (true);
		
		current = gameObject;
	}
	
	public void FinishFadeIn () {
		load.gameObject.SetActive (false);
	}
	
	public void FinishFadeOut () {
		// The swap happens here, while the screen is faded out, and the fade-in starts only after
		// it.
		SetScene ();
		load.StartFadeIn ();
	}
}
