/*
 * Turns touch input into orbit and zoom for a camera rig. Update runs TouchCtrl each frame: one
 * finger yaws orbitY and pitches orbitX, and a two-finger pinch moves cameraZ along its local z
 * within minCamZ and maxCamZ. A drag counts only if it starts inside a screen band set by the two
 * screen-target transforms, and prevTouchCount lets per-gesture setup run once. MouseCtrl does the
 * same for the left mouse button.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public Transform orbitX;
    public Transform orbitY;
    public Camera cameraZ;
    public Transform TopLeftScreenTarget;
    public Transform BottomRightScreenTarget;
    /// <summary>
    /// Degrees of rotation for a swipe across the full screen width, so with 100 a half-width swipe
    /// turns 50 degrees.
    /// </summary>
    public float maxScreenRotation = 100;
    public float maxAngleX = 45;
    public float maxAngleY = 90;
    public float minCamZ = 2;
    public float maxCamZ = 5;
    public float zoomMult = 0.5f;
    private bool touchPosValid;
    private Vector3 mouseDelta = Vector3.zero;
    private Vector3 mousePrevPos = Vector3.zero;
    private int prevTouchCount;
    private float newTouchDistance;
    private float oldTouchDistance;
    private bool mousePosValid;

	// Use this for initialization
	void Start () {
}
	
	// Update is called once per frame
	void Update () {
        TouchCtrl();	
	}

    void TouchCtrl()
    {
        if (Input.touchCount == 1)
        {
            // Runs only on the first one-touch frame, so the band test uses where the finger went
            // down.
            if (prevTouchCount != 1)
            {
                // With a 1920-pixel-high screen and target local y values of -800 and 800, only
                // touches with y between 160 and 1760 count.
                touchPosValid = Input.touches[0].position.y >
                   (Screen.height * 0.5 + BottomRightScreenTarget.localPosition.y); //(화면 하단 거의 끝) 을 나타내는 문구가 되는듯
                if (mousePosValid)
                    Debug.Log("test1 : ok");

                touchPosValid = touchPosValid && Input.touches[0].position.y <
                   (Screen.height * 0.5 + TopLeftScreenTarget.localPosition.y); //(화면 상단 거의 끝)
                if (mousePosValid)
                    Debug.Log("test2 : ok");
            }
            if (touchPosValid)
            {
                orbitY.Rotate(0f, Input.touches[0].deltaPosition.x / Screen.width * maxScreenRotation, 0f);
                // localEulerAngles reads back in 0 to 360. With maxAngleY 90, 120 becomes 90, 200
                // becomes 270, and 300 (that is, -60) stays. The write also zeroes the other two
                // axes.
                if (orbitY.localEulerAngles.y > maxAngleY)
                {
                    if (orbitY.localEulerAngles.y < 180) orbitY.localEulerAngles = Vector3.up * maxAngleY;
                    else if (orbitY.localEulerAngles.y < 360 - maxAngleY) orbitY.localEulerAngles = Vector3.up * (360 - maxAngleY);
                }
                orbitX.Rotate(Input.touches[0].deltaPosition.y / Screen.width * maxScreenRotation, 0f, 0f);
                if (orbitX.localEulerAngles.x > maxAngleX)
                {
                    if (orbitX.localEulerAngles.x < 180) orbitX.localEulerAngles = Vector3.right * maxAngleX;
                    else if (orbitX.localEulerAngles.x < 360 - maxAngleX) orbitX.localEulerAngles = Vector3.right * (360 - maxAngleX);
                }
            }
        }
        else if (Input.touchCount == 2)
        {
            // On the first two-finger frame the old distance equals the new one, so the zoom
            // starts at zero instead of jumping.
            if (prevTouchCount != 2)
            {
                newTouchDistance = (Input.touches[0].position - Input.touches[1].position).magnitude;
                oldTouchDistance = newTouchDistance;
            }
            newTouchDistance = (Input.touches[0].position - Input.touches[1].position).magnitude;
            // Spreading the fingers by 10 pixels with zoomMult 0.5 lowers z by 5 before clamping.
            float newCamZ = cameraZ.transform.localPosition.z - (newTouchDistance - oldTouchDistance) * zoomMult;
            cameraZ.transform.localPosition = new Vector3(0, 0, Mathf.Clamp(newCamZ, minCamZ, maxCamZ));
            oldTouchDistance = newTouchDistance;
        }
        prevTouchCount = Input.touchCount;
    }
    void MouseCtrl()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousePosValid = Input.mousePosition.y >
                (Screen.height * 0.5 + BottomRightScreenTarget.localPosition.y); //(화면 하단 거의 끝) 을 나타내는 문구가 되는듯
            if (mousePosValid)
                Debug.Log("test1 : ok");

            mousePosValid = mousePosValid && Input.mousePosition.y <
                (Screen.height * 0.5 + TopLeftScreenTarget.localPosition.y); //(화면 상단 거의 끝)
            if (mousePosValid)
                Debug.Log("test2 : ok");

            mousePrevPos = Input.mousePosition;
        }

        if (Input.GetMouseButton(0) && mousePosValid)
        {
            mouseDelta = Input.mousePosition - mousePrevPos;
            mousePrevPos = Input.mousePosition;

            // Scales by field of view: with 60 degrees, a drag across the full screen width turns
            // 120 degrees.
            orbitY.Rotate(0f, mouseDelta.x / Screen.width * cameraZ.fieldOfView * 2f, 0f);
            orbitX.Rotate(mouseDelta.y / Screen.width * cameraZ.fieldOfView * 2f, 0f, 0f);
        }
    }
}
