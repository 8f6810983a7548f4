/*
 * Pans and zooms an orthographic camera over a background with touch input. One finger drags the
 * camera, two fingers pinch to change orthographicSize, and CheckDisplay runs every frame to ease
 * the zoom back toward FirstSize when not pinching and to clamp the position inside the
 * background. While any MessageWindow is active, touch handling is skipped and prevMessageFlag is
 * set. The next touch then re-anchors the drag and blocks pinching for two frames so the camera
 * does not jump. Start derives MaxSize from the background scale and picks the opening zoom from
 * save data.
 */
using UnityEngine;

public class TouchMove : MonoBehaviour
{
	public Camera camera;
	public GameObject background;

	private const float DisplaySizeX = 480.0f;
	private const float DisplaySizeY = 800.0f;

	private const float FirstSize = 1.0f;
    private const float InitSize = 1.3f;
	private const float MinSize = 1.0f;
	private const float MinSizeMinus = -0.35f;
	/// <summary>
	/// This is the fraction of the remaining gap to FirstSize closed each frame.
	/// </summary>
	private const float Ineritia = 0.200f;
		
	private bool pinchFlag;
	private Vector3 catchPos;
	private Vector3 touchPos;
	private float distance;

	private Vector3 pos;

	private Touch touch;
	private Touch touch2;

	private Vector3 defaultScale;

	/// <summary>
	/// While above zero, pinch deltas are discarded so that distance gets a fresh baseline.
	/// </summary>
	private int pinchStopFrame = 0;

	private float MaxSize;

    private MessageWindow[] messageWindowList = null;
    private bool prevMessageFlag;

	void Start ()
	{

        
		defaultScale = background.transform.localScale;

		// The larger ratio decides MaxSize. A background of 960x1200 gives 0.5 and 0.667, so
		// MaxSize is 1 / 0.667 = 1.5.
		float size_x = DisplaySizeX / defaultScale.x;
		float size_y = DisplaySizeY / defaultScale.y;

		if (size_x > size_y) {
			if (size_x != 0) {
				MaxSize = 1 / size_x;
			}
		} else if (size_y != 0) {
			MaxSize = 1 / size_y;
		}

        // The lookup includes inactive objects, which lets Update see windows that open later.
        // Null entries are skipped there.
        messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];

        //二回目以降はきゅっと
        if (SaveData.instance != null && SaveData.instance.data != null && SaveData.instance.data.stageStars.Count > 0)
        {
            // When any stage stars are saved the camera starts at 1.3. CheckDisplay only raises
            // sizes below FirstSize, so 1.3 stays until the player pinches.
            camera.orthographicSize = InitSize;
        }
        else {
            camera.orthographicSize = FirstSize;
        }
	}

	private void Update ()
	{
        if (messageWindowList != null)
        {
            for (int i = 0, max = messageWindowList.Length; i < max; i++)
            {
                if(messageWindowList[i] == null) {
                    continue;
                }

               // Touch input is skipped, but the position clamp still runs.
               if (messageWindowList[i].GetWindowActiveInHierarchy())
                {
                    prevMessageFlag = true;
                    CheckDisplay();
                    return;
                }
            }
        }

		UpdateCatch ();

		CheckDisplay ();
	}

	private void UpdateCatch ()
	{
		touchPos = Vector3.zero;

		bool touchFlag = false;

		float catchNum = 0;

		if (Input.touchCount > 0) {
			touch = Input.GetTouch (0);

			touchPos = touch.position;

			touchFlag = true;

			// A new touch re-anchors the drag so the camera does not jump from where the last
			// finger lifted.
			if (touch.phase == TouchPhase.Began) {
				catchPos = Vector3.zero;
				catchPos = touch.position;
			}

			if (prevMessageFlag) {
				prevMessageFlag = false;
				pinchStopFrame = 2;
				catchPos = Vector3.zero;
				catchPos = touch.position;
			}

			if (Input.touchCount > 1) {
				touch2 = Input.GetTouch (1);

				float checkDistance = Vector2.Distance (touchPos, touch2.position);

				// Any finger starting or ending resets the two-frame pinch pause.
				if (
					touch.phase == TouchPhase.Canceled
					|| touch.phase == TouchPhase.Ended
					|| touch2.phase == TouchPhase.Canceled
					|| touch2.phase == TouchPhase.Ended

					|| touch.phase == TouchPhase.Began
					|| touch2.phase == TouchPhase.Began
				) {
					pinchStopFrame = 2;
				}

				if (pinchStopFrame > 0) {
					pinchStopFrame--;
					pinchFlag = false;
				}

				// The first pinch frame gives no change. Later frames subtract the current
				// distance from the previous one, so fingers spreading 40 px give -40, which
				// lowers the size by 0.3.
				if (!pinchFlag) {
					catchNum = 0;
				} else {
					catchNum = distance - checkDistance;
				}

				distance = checkDistance;
				pinchFlag = true;
			} else {
				// When dropping from two fingers to one, the drag is re-anchored at the remaining
				// finger.
				if (pinchFlag) {
					catchPos = touchPos;
				}
				pinchFlag = false;
			}
		}
		
		if (touchFlag) {
			if (pinchFlag) {

				if (catchNum != 0) {
					camera.orthographicSize += catchNum * 0.0075f;
				

					// Pinch zoom is held between 0.65 and MaxSize.
					if (camera.orthographicSize > MaxSize) {
						camera.orthographicSize = MaxSize;
					} else if (camera.orthographicSize < 0.65f) {
						camera.orthographicSize = 0.65f;
					}
				}
			} else {
				// The drag scales with the zoom. A 10 px move at size 1.3 shifts the camera 13
				// units the other way.
				pos = (touchPos - catchPos) * (camera.orthographicSize == 0 ? 1 : camera.orthographicSize);
				camera.transform.localPosition -=  pos;
				catchPos = touchPos;
			}
		} else {
			pinchFlag = false;
		}
	}

	private void CheckDisplay ()
	{
		if (!pinchFlag) {
			if (camera.orthographicSize < FirstSize) {
				// At size 0.8 the step is 0.04, giving 0.84. It keeps closing 20% each frame and
				// snaps to FirstSize once the step falls below 0.00001.
				float inertia = (FirstSize - camera.orthographicSize) * Ineritia;
				camera.orthographicSize += inertia;
				if (0.00001f > inertia) {
					camera.orthographicSize = FirstSize;
				}
			}
		}

			pos = camera.transform.localPosition;

			// checkPos is half of the background's extra extent at this zoom. Background x 960 at
			// size 1 gives (960 - 480) * 0.5 = 240, so x stays within ±240. At size 2 it gives
			// (480 - 480) * 0.5 / 0.5 = 0, which centers the camera.
			float zoom = 1 / (camera.orthographicSize == 0 ? 1 : camera.orthographicSize);
			float checkPosX = (defaultScale.x * zoom - DisplaySizeX) * 0.5f / zoom;
			float checkPosY = (defaultScale.y * zoom - DisplaySizeY) * 0.5f / zoom;

			if (pos.x < -checkPosX) {
				pos.x = -checkPosX;
			} else if (pos.x > checkPosX) {
				pos.x = checkPosX;
			}
			if (pos.y < -checkPosY) {
				pos.y = -checkPosY;
			} else if (pos.y > checkPosY) {
				pos.y = checkPosY;
			}

			camera.transform.localPosition = pos;
	}

	/// <summary>
	/// テスト
	/// </summary>
	private void Test()
	{
		Debug.Log("タッチ！");
	}
}
