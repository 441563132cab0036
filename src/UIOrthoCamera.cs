using UnityEngine;

/// <summary>
/// Attaching this script to a camera will lock it's size to be pixel-perfect.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Orthographic Camera")]
public class UIOrthoCamera : MonoBehaviour
{
	Camera mCam;
	Transform mTrans;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		mTrans = transform;
		mCam.orthographic = true;
	}

	void Update ()
	{
		float s0 = mCam.rect.yMin * Screen.height;
		float s1 = mCam.rect.yMax * Screen.height;

		// Ortho size is half the viewport's pixel height times scale, e.g. a full 1080-pixel
		// viewport at scale 1 gives 540.
		float pixelSize = (s1 - s0) * 0.5f * mTrans.lossyScale.y;

		if (!Mathf.Approximately(mCam.orthographicSize, pixelSize))
		{
			mCam.orthographicSize = pixelSize;
		}
	}
}
