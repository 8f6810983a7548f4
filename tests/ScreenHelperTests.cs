/*
 * Checks small scene components one at a time: the gear menu, the map camera's pan and pinch,
 * touch particles, button and timer helpers, render and viewport helpers, and the music and
 * label-language switch. Each test builds its objects inactive, sets their fields (private ones
 * through Set) and then activates them, so start-up sees everything. Frames are then stepped
 * directly with Host.Frame, and touches are fed through Host.SetTouches. Only the music test boots
 * the app; the others work on bare objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreenHelperTests : GameTest
{
	/// <summary>
	/// A one-finger touch at screen pixels; only position and phase are set.
	/// </summary>
	static Touch Finger(float x, float y, TouchPhase phase)
	{
		return new Touch { position = new Vector2(x, y), phase = phase };
	}

	/// <summary>
	/// Unlike Run, this steps a fixed number of frames with no sleep, for checks that count frames
	/// rather than wall time.
	/// </summary>
	static void Frames(int n, float dt = 1f / 30f)
	{
		for (int i = 0; i < n; i++) Host.Frame(dt);
	}

	// The gear menu slides its items out to their places and back, with the filter behind.
	[Fact]
	public void GearMenuOpensAndCloses()
	{
		GameObject go = Inactive("Gear");
		GearSetting gear = go.AddComponent<GearSetting>();
		GameObject item = new GameObject("Item");
		item.transform.SetParent(go.transform, false);
		// The item's open place is (0, -100); when closed it sits at the origin.
		item.transform.localPosition = new Vector3(0f, -100f, 0f);
		UILabel label = item.AddComponent<UILabel>();
		GameObject filter = Inactive("Filter");
		gear.frame = new GameObject("Frame").AddComponent<UISprite>();
		gear.frame.height = 200;
		// Private fields set by reflection. With a 0.5 s open time, 20 frames of 1/30 s (about
		// 0.67 s) finish the slide.
		Set(gear, "gearTime", 0.5f);
		Set(gear, "fillter", filter);
		Set(gear, "gearComponentList", new List<GearSetting.GearComponent> { new GearSetting.GearComponent {
			target = item, label = label, posCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f),
			sclXCurve = new AnimationCurve(), sclYCurve = new AnimationCurve() } });
		go.SetActive(true);
		Frames(1);
		// After start-up, the item stays hidden until the menu opens.
		Assert.False(item.activeSelf);

		// Open toggles the menu and returns the new state: true when opening, false when closing.
		Assert.True(gear.Open());
		Frames(20);
		Assert.True(item.activeSelf);
		Assert.True(filter.activeSelf);
		Assert.Equal(new Vector3(0f, -100f, 0f), item.transform.localPosition);
		Assert.Equal(1f, label.alpha);
		// Sliding the items out leaves the frame's height at 200.
		Assert.Equal(200, gear.frame.height);

		Assert.False(gear.Open());
		Frames(20);
		Assert.False(item.activeSelf);
		Assert.False(filter.activeSelf);
		Assert.Equal(Vector3.zero, item.transform.localPosition);
		Assert.Equal(0f, label.alpha);
	}

	// The map camera ignores touches under a window, pans within the background and pinch-zooms in limits.
	[Fact]
	public void CameraPansAndZoomsInsideTheBackground()
	{
		// A dialog exists here, and the first pan below leaves the camera at 0 while it is there.
		MessageWindow window = new GameObject("Dialog").AddComponent<MessageWindow>();
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		GameObject background = new GameObject("Background");
		// The background is 960 wide, which bounds how far the camera may pan sideways.
		background.transform.localScale = new Vector3(960f, 1600f, 1f);
		GameObject go = Inactive("TouchMove");
		TouchMove move = go.AddComponent<TouchMove>();
		move.camera = cam;
		move.background = background;
		go.SetActive(true);
		Frames(1);
		Assert.Equal(1f, cam.orthographicSize);

		Host.SetTouches(Finger(100f, 100f, TouchPhase.Began));
		Frames(1);
		Host.SetTouches(Finger(150f, 100f, TouchPhase.Moved));
		Frames(1);
		// With the dialog present, the 50 px move does not pan.
		Assert.Equal(0f, cam.transform.localPosition.x);

		window.Close();
		Host.SetTouches(Finger(200f, 100f, TouchPhase.Moved));
		Frames(1);
		Assert.Equal(0f, cam.transform.localPosition.x);
		Host.SetTouches(Finger(250f, 100f, TouchPhase.Moved));
		Frames(1);
		// After Close, the move to 200 only gives no pan; the next 50 px move right shifts the
		// camera 50 the other way.
		Assert.Equal(-50f, cam.transform.localPosition.x);
		Host.SetTouches(Finger(1000f, 100f, TouchPhase.Moved));
		Frames(1);
		// A far move stops at -240, the edge the background allows.
		Assert.Equal(-240f, cam.transform.localPosition.x);

		Host.SetTouches(Finger(100f, 400f, TouchPhase.Began), Finger(300f, 400f, TouchPhase.Began));
		Frames(1);
		Host.SetTouches(Finger(100f, 400f, TouchPhase.Moved), Finger(300f, 400f, TouchPhase.Moved));
		Frames(1);
		Host.SetTouches(Finger(150f, 400f, TouchPhase.Moved), Finger(250f, 400f, TouchPhase.Moved));
		Frames(1);
		// Bringing the fingers from 200 px to 100 px apart zooms out to 1.75; touching together
		// stops at 2, the upper limit.
		Assert.Equal(1.75f, cam.orthographicSize, 4);
		Host.SetTouches(Finger(200f, 400f, TouchPhase.Moved), Finger(200f, 400f, TouchPhase.Moved));
		Frames(1);
		Assert.Equal(2f, cam.orthographicSize);

		Host.SetTouches(Finger(0f, 400f, TouchPhase.Moved), Finger(500f, 400f, TouchPhase.Moved));
		Frames(1);
		// Spreading them to 500 px apart goes past 1 to 0.65. Once they are lifted, the size
		// springs back: 0.72 after one frame, 1 after 60.
		Assert.Equal(0.65f, cam.orthographicSize, 4);
		Host.SetTouches();
		Frames(1);
		Assert.Equal(0.72f, cam.orthographicSize, 4);
		Frames(60);
		Assert.Equal(1f, cam.orthographicSize);
		Assert.InRange(cam.transform.localPosition.x, -240f, 240f);
	}

	// On the stage map a press bursts particles and a ring at the finger, a held finger trails copies; elsewhere nothing.
	[Fact]
	public void TouchParticlesFollowTheFingerOnTheMap()
	{
		Camera cam = new GameObject("TouchCamera").AddComponent<Camera>();
		GameObject effect = Inactive("Effect");
		GameObject go = Inactive("TouchParticle");
		TouchParticle touch = go.AddComponent<TouchParticle>();
		touch.touchCamera = cam;
		touch.activeFalse = effect;
		// move carries the burst particle, and trail holds the copies left by a held finger.
		touch.move = new GameObject("Move");
		touch.move.transform.SetParent(effect.transform, false);
		GameObject trail = new GameObject("Trail");
		trail.transform.SetParent(effect.transform, false);
		touch.sprite = new GameObject("Ring").AddComponent<UISprite>();
		touch.tweenScale = touch.sprite.gameObject.AddComponent<TweenScale>();
		touch.tweenScale.onFinished.Add(new EventDelegate(touch, "EndTween"));
		ParticleSystem[] systems = new ParticleSystem[2];
		for (int i = 0; i < 2; i++) {
			GameObject p = Inactive("Particle" + i);
			p.transform.SetParent(i == 0 ? touch.move.transform : trail.transform, false);
			systems[i] = p.AddComponent<ParticleSystem>();
			systems[i].playOnAwake = false;
			systems[i].loop = false;
			systems[i].duration = 0.5f;
			systems[i].startLifetime = 1f;
			p.SetActive(true);
		}
		touch.particle = systems[0];
		touch.particleBase = systems[1];
		go.SetActive(true);
		Frames(1);
		// Start-up fills trail with 20 particle systems.
		Assert.Equal(20, trail.GetComponentsInChildren<ParticleSystem>(true).Length);

		Host.SetTouches(Finger(480f, 852f, TouchPhase.Began));
		Frames(1);
		// Away from the stage map, a touch shows nothing.
		Assert.False(effect.activeSelf);

		Host.SetLoadedLevel("StageSelect000");
		Frames(1);
		// The burst is expected at the finger's world point under the touch camera.
		Vector3 at = cam.ScreenToWorldPoint(new Vector3(480f, 852f, 0f));
		Assert.True(effect.activeSelf);
		Assert.Equal(at, touch.move.transform.position);
		Assert.Equal(0.75f, touch.sprite.alpha);
		Assert.True(touch.particle.isPlaying);

		Host.SetTouches(Finger(480f, 852f, TouchPhase.Stationary));
		// A finger held for 25 frames sets the trail particle playing at the same point, with the
		// ring still at 0.75.
		Frames(25);
		Assert.True(touch.particleBase.isPlaying);
		Assert.Equal(at, touch.particleBase.transform.position);
		Assert.Equal(0.75f, touch.sprite.alpha);

		Host.SetTouches();
		Frames(90);
		// Within 90 frames of lifting, the effect hides and the ring fades to 0.
		Assert.False(effect.activeSelf);
		Assert.Equal(0f, touch.sprite.alpha);
		Assert.Empty(Host.Errors);
	}

	// Tap animation, timer faces, texture cycling, render queue and viewport.
	[Fact]
	public void SmallHelpersDoTheirOneThing()
	{
		GameObject b = Inactive("Button");
		ButtonTapAnimation tap = b.AddComponent<ButtonTapAnimation>();
		Animator anim = b.AddComponent<Animator>();
		Animator down = Resources.Load<Animator>("Anime/ButtonDownAnimation");
		Animator up = Resources.Load<Animator>("Anime/ButtonTapAnimation");
		Set(tap, "anim", anim);
		Set(tap, "downAnim", down);
		Set(tap, "tapAnim", up);
		b.SetActive(true);
		b.SendMessage("OnPress", false);
		// Releasing without a press sets no controller.
		Assert.Null(anim.runtimeAnimatorController);
		b.SendMessage("OnPress", true);
		Assert.Same(down.runtimeAnimatorController, anim.runtimeAnimatorController);
		b.SendMessage("OnDragOut");
		// Dragging off a pressed button switches to the tap animation's controller.
		Assert.Same(up.runtimeAnimatorController, anim.runtimeAnimatorController);

		TimerFace timer = new GameObject("Timer").AddComponent<TimerFace>();
		timer.faceList = new List<GameObject> { Inactive("Face0"), Inactive("Face1") };
		// After five taps the first face is shown and the second hidden; a sixth tap shows the
		// second.
		for (int i = 0; i < 5; i++) timer.gameObject.SendMessage("OnClick");
		Assert.True(timer.faceList[0].activeSelf);
		Assert.False(timer.faceList[1].activeSelf);
		timer.gameObject.SendMessage("OnClick");
		Assert.True(timer.faceList[1].activeSelf);

		GameObject t = Inactive("Texture");
		ChangeTexture change = t.AddComponent<ChangeTexture>();
		Texture[] textures = { new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2) };
		change.texturelist = new List<Texture>(textures);
		change.material = new Material();
		change.changeTime = 1f;
		t.SetActive(true);
		// The texture changes only once changeTime has passed: nothing at 0.5 s, and the second
		// texture at 1 s. Four more half-second frames bring two changes, which wrap round the
		// three to the first.
		Host.Frame(0.5f);
		Assert.Null(change.material.mainTexture);
		Host.Frame(0.5f);
		Assert.Same(textures[1], change.material.mainTexture);
		Frames(4, 0.5f);
		Assert.Same(textures[0], change.material.mainTexture);

		Material shared = new Material();
		GameObject r = Inactive("Front");
		r.AddComponent<MeshRenderer>().sharedMaterial = shared;
		r.AddComponent<Cross.NGUIRenderFront>();
		r.SetActive(true);
		Host.Frame();
		// This helper puts the shared material's render queue at 10000.
		Assert.Equal(10000, shared.renderQueue);

		Camera source = new GameObject("MainCamera").AddComponent<Camera>();
		source.gameObject.tag = "MainCamera";
		GameObject corner1 = new GameObject("TopLeft"), corner2 = new GameObject("BottomRight");
		// The corners sit a quarter of the screen in from each edge, so the rect is 0.25, 0.25,
		// 0.5, 0.5 and the size is half of fullSize, 1.
		corner1.transform.position = source.ScreenToWorldPoint(new Vector3(160f, 852f, 0f));
		corner2.transform.position = source.ScreenToWorldPoint(new Vector3(480f, 284f, 0f));
		GameObject v = Inactive("Viewport");
		Camera view = v.AddComponent<Camera>();
		UIViewportCustom viewport = v.AddComponent<UIViewportCustom>();
		viewport.topLeft = corner1.transform;
		viewport.bottomRight = corner2.transform;
		viewport.fullSize = 2f;
		v.SetActive(true);
		Host.Frame();
		Assert.Equal(0.25f, view.rect.x, 3);
		Assert.Equal(0.25f, view.rect.y, 3);
		Assert.Equal(0.5f, view.rect.width, 3);
		Assert.Equal(0.5f, view.rect.height, 3);
		Assert.Equal(1f, view.orthographicSize, 3);
		Assert.Empty(Host.Errors);
	}

	// The game scene switches to the game music, muted plays nothing; labels follow the language setting.
	[Fact]
	public void MusicSwitchAndLabelLanguage()
	{
		Boot();
		MainManager main = boot.mainManager;
		// The BgmType values index bgmList.
		AudioSource map = main.bgmList[(int)MainManager.BgmType.BgmMap];
		AudioSource game = main.bgmList[(int)MainManager.BgmType.BgmGame];
		Assert.Same(map, main.bgm);
		Assert.True(map.isPlaying);

		// Adding this component to any object switches to the game music on its first frame.
		new GameObject("GameScene").AddComponent<PlayOldGameBGM>();
		Host.Frame();
		Assert.Same(game, main.bgm);
		Assert.True(game.isPlaying);
		Assert.False(map.isPlaying);

		SaveData.instance.data.muteFlag = true;
		main.SetBGM(MainManager.BgmType.BgmMap);
		Assert.Same(map, main.bgm);
		// Muted, SetBGM still selects the map source but plays nothing and stops the game music.
		Assert.False(map.isPlaying);
		Assert.False(game.isPlaying);

		PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageEnglish);
		UILabel[] labels = new UILabel[2];
		for (int i = 0; i < 2; i++) {
			GameObject l = Inactive("Label" + i);
			labels[i] = l.AddComponent<UILabel>();
			Cross.NGUILabelLocalization loc = l.AddComponent<Cross.NGUILabelLocalization>();
			Set(loc, "label", labels[i]);
			// Only the second label is marked as a button.
			Set(loc, "button", i == 1);
			// The text holds a backslash and an n; the button label shows them as a real line
			// break, while the plain label uses the English text.
			Set(loc, "jp", "は\\nい");
			Set(loc, "us", "Yes");
			l.SetActive(true);
		}
		Assert.Equal("Yes", labels[0].text);
		Assert.Equal("は\nい", labels[1].text);
	}
}
