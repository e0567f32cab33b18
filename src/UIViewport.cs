/*
 * Each frame after the updates, projects the two corner transforms through the source camera. It
 * turns the result into a normalized viewport rect for this camera and scales the orthographic
 * size with the rect's height.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera and specifying a target will automatically sync up the camera's viewport rect with the target's position.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1;

	Camera mCam;

    void Start ()
    {
		mCam = GetComponent<Camera>();

        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        // If either corner is unset, the camera is left exactly as it is.
        if (topLeft != null && bottomRight != null)
        {
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 p1 = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 p2 = sourceCamera.WorldToScreenPoint(bottomRight.position);
                // Viewport y starts at the bottom of the screen, so the lower corner p2 supplies
                // y. For example, on a 1000x800 screen with p1 (100,700) and p2 (500,300), the
                // rect is x 0.1, y 0.375, w 0.4, h 0.5.
                Rect rect = new Rect(p1.x / Screen.width, p2.y / Screen.height, (p2.x - p1.x) / Screen.width, (p1.y - p2.y) / Screen.height);
                // A rect half the screen tall gives an orthographic size of fullSize * 0.5.
                float size = fullSize * rect.height;
                // Assigns the rect only when it has changed, and the size check below does the
                // same.
                if (rect != mCam.rect)
                {
					mCam.rect = rect;
                }

				if (mCam.orthographicSize != size)
				{
					mCam.orthographicSize = size;
				}

				mCam.enabled = true;
            }
            else
            {
                // When the top-left corner is inactive in the hierarchy, the camera stops
                // rendering until the corner becomes active again.
                mCam.enabled = false;
            }
        }
    }
}
