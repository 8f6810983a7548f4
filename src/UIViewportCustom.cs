/*
 * After each frame's updates, fits this camera's viewport to the screen rectangle spanned by two
 * world markers as the source camera sees them. It also scales the orthographic size by that
 * rectangle's share of the screen height, so the rendered content matches the marked area.
 * ExecuteInEditMode keeps it running in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewportCustom : MonoBehaviour{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    private Camera mCam;

    void Start () {
        mCam = GetComponent<Camera>();
        // Without an assigned source camera the main camera is used.
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate () {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 topLeftScreenPos = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRightScreenPos = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Dividing by the screen size gives the 0 to 1 viewport coordinates Rect expects, with
            // the bottom-right y as the lower edge; on a 1000x800 screen, corners at (100,600) and
            // (500,200) give x 0.1, y 0.25, width 0.4, height 0.5.
            Rect newRect = new Rect(topLeftScreenPos.x / Screen.width, bottomRightScreenPos.y / Screen.height, (bottomRightScreenPos.x - topLeftScreenPos.x) / Screen.width, (topLeftScreenPos.y - bottomRightScreenPos.y) / Screen.height);

            float pixHeight;
            Rect sourceRect = sourceCamera.rect;
            // モバイルかどうか
            if (sourceRect.height > sourceCamera.rect.width)
            {
                pixHeight = Screen.height;
            }
            else
            {
                pixHeight = Screen.height * sourceCamera.rect.height;
            }

            // With pixHeight 800 and those corners h is 0.5, so a fullSize of 1 gives an
            // orthographic size of 0.5.
            float h = (topLeftScreenPos.y - bottomRightScreenPos.y)/pixHeight;

            float newSize = fullSize * h;
            // Written only on change, so an unchanged layout leaves the camera untouched.
            if(newRect != mCam.rect)
            {
                mCam.rect = newRect;
            }
            if(mCam.orthographicSize != newSize)
            {
                mCam.orthographicSize = newSize;
            }
        }
    }
}
