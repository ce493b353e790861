/*
 * Drives an orthographic camera over a 2D scene from EasyTouch gestures: one-finger swipes pan it
 * and pinches zoom it. Awake resets the position and size and subscribes the pinch and swipe-end
 * handlers, and OnDisable unsubscribes them. Update polls the current gesture each frame and pans
 * only when no pinch, AR mode, function panel, ScrollRect or prompt is active. Zoom limits come
 * from a 2048-pixel background width fitted to the screen aspect. Pans and zooms are checked
 * against `bounds` so the view stays inside it.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using CoreFramework;
using UnityEngine.EventSystems;

public partial class CameraManager : MonoSingleton<CameraManager> {
    public float scaledWidth;
    public float scaledHeight;
    public Bounds bounds;
    public SpriteRenderer bounderRend;



    private Camera __camera;

    public static float scaledRate = 1;
    public static bool IsMoveCamera = false;
    public static bool IsEnterAR = false;

    private float SCREEN_WIDTH { get { return Screen.width; } }
    private float SCREEN_HEIGHT { get { return Screen.height; } }
    private double SCREEN_RATIO { get { return SCREEN_WIDTH * 1.0 / SCREEN_HEIGHT; } }
    /// <summary>
    /// Half-height that makes the background width exactly fill the screen. For example, on a
    /// 1920x1080 screen with 100 reference pixels per unit, 2048 / 1.78 is about 1152 pixels, which
    /// gives a size of about 5.76 units.
    /// </summary>
    private float OTHOGRAPHIC_SIZE_DEFAULT { get { return Mathf.FloorToInt((float)(BG_SPRITE_WIDTH / SCREEN_RATIO)) / MonoSingleton<CanvasManager>.Instance.canvasScaler.referencePixelsPerUnit / 2; } }

    /// <summary>
    /// With a default of 5.76, zoom is limited to about 2.88 (MIN, half the default) up to about
    /// 6.39 (MAX, 1.11 times the default).
    /// </summary>
    private float OTHOGRAPHIC_SIZE_MAX { get { return OTHOGRAPHIC_SIZE_DEFAULT * 1.11f; } }
    private float OTHOGRAPHIC_SIZE_MIN { get { return OTHOGRAPHIC_SIZE_DEFAULT / 2f; } }

    private float BG_SPRITE_WIDTH = 2048;



    /// <summary>
    /// Caches the Camera lazily. Unity's null check makes it fetch again if the cached component
    /// has been destroyed.
    /// </summary>
    public Camera _camera {
        get {
            if (!__camera) {
                __camera = GetComponent<Camera>();
            }
            return __camera;
        }
    }

    public void ResetCamera() {
        currPos = new Vector3(2.1f, 0, -10);
        othographicSize = OTHOGRAPHIC_SIZE_DEFAULT;
    }

    private Vector3 currPos {
        get { return _camera.transform.position; }
        set { if (_camera.transform.position != value) _camera.transform.position = value; }
    }

    /// <summary>
    /// The equality test uses the raw value, before clamping. Any value outside [MIN, MAX] is
    /// stored clamped.
    /// </summary>
    private float othographicSize {
        get { return _camera.orthographicSize; }
        set {
            if (_camera.orthographicSize != value) {
                if (value < OTHOGRAPHIC_SIZE_MIN) value = OTHOGRAPHIC_SIZE_MIN;
                else if (value > OTHOGRAPHIC_SIZE_MAX) value = OTHOGRAPHIC_SIZE_MAX;
                _camera.orthographicSize = value;
            }
        }
    }

    private void Awake() {
        ResetCamera();
        EasyTouch.On_PinchIn += OnPinchIn;
        EasyTouch.On_PinchOut += OnPinchOut;
        EasyTouch.On_SwipeEnd += MoveCamEnd;
        EasyTouch.On_PinchEnd += OnPinchEnd;
        othographicSize = OTHOGRAPHIC_SIZE_DEFAULT;
        Debuger.LogFormat("defaultWidth:{0} defaultHeight:{1} othographic:{2} SCREEN_RATIO:{3}  spriteHeight:{4}", SCREEN_WIDTH, SCREEN_HEIGHT, othographicSize, SCREEN_RATIO,BG_SPRITE_WIDTH/SCREEN_RATIO);
    }

    private void OnDisable() {
        EasyTouch.On_PinchIn -= OnPinchIn;
        EasyTouch.On_PinchOut -= OnPinchOut;
        EasyTouch.On_SwipeEnd -= MoveCamEnd;
        EasyTouch.On_PinchEnd -= OnPinchEnd;
    }

    /// <summary>
    /// Reads EasyTouch.current every frame rather than subscribing, so each early return below
    /// fully blocks panning for that frame.
    /// </summary>
    void Update() {
        Gesture gesture = EasyTouch.current;

        if (gesture == null)
        {
            return;
        }
        // isScaleCam stays true from the first pinch step until OnPinchEnd, so a pinch never pans
        // the camera at the same time.
        if (isScaleCam) {
            Debuger.Log("进入了move方法只是isScaleCam=true");
            return;
        }
        if (IsEnterAR) {
            return;
        }

        if (ViewManager.instance.CheckAnyFunctionPanelOpen()) {
            return;
        }

        // Any ScrollRect found anywhere in the scene stops camera panning.
        if (FindObjectOfType<UnityEngine.UI.ScrollRect>() != null) {
            Debuger.Log("进入了move方法只是FindObjectOfType<ScrollRect>()!=null");
            return;
        }

        if (MonoSingleton<PromptManager>.Instance.isShow) {
            return;
        }

        // Only single-finger swipes pan; two-finger input is left to the pinch handlers.
        if (gesture.type == EasyTouch.EvtType.On_Swipe && gesture.touchCount == 1) {
            MoveCam(gesture);
        }
    }

    /// <summary>
    /// Clearing isScaleCam here lets Update resume panning.
    /// </summary>
    private void OnPinchEnd() {
        isScaleCam = false;
        IsMoveCamera = false;
    }

    private void OnPinchIn(Gesture gesture) {
        if (IsEnterAR) {
            return;
        }
        IsMoveCamera = true;//只有滑动摄像机的时候、拉进拉出摄像机的时候为true，其他时候为false
        // Scales the pinch delta by 0.003 and passes isout false, so this size change goes through
        // the bounds-checked branch of ScaleCam.
        float deltaPinch = gesture.deltaPinch * 0.003f;
        ScaleCam(deltaPinch, false);
    }

    private void OnPinchOut(Gesture gesture) {
        if (IsEnterAR) {
            return;
        }
        IsMoveCamera = true;//只有滑动摄像机的时候、拉进拉出摄像机的时候为true，其他时候为false
        float deltaPinch = gesture.deltaPinch * -0.003f;
        ScaleCam(deltaPinch, true);
    }

    private bool isScaleCam = false;

    /// <summary>
    /// Adds zoom to the current size and clamps it. On the isout path the new size is applied
    /// directly. On the other path, if the enlarged view would cross an edge, the camera is first
    /// shifted inward by zoom (or zoom times the aspect ratio horizontally), then the size is
    /// applied. For example, with extents.y = 5, y = 1 and size 4.0 to 4.2, the top would reach
    /// 5.2, so y drops to 0.8 and the top lands at 5.0.
    /// </summary>
    private void ScaleCam(float zoom, bool isout) {
        if (ViewManager.instance.CheckAnyFunctionPanelOpen()) {
            return;
        }
        // Returning before isScaleCam is set means a zero step leaves panning unblocked.
        if (zoom == 0) return;
        isScaleCam = true;
        float ortho = othographicSize + zoom;
        ortho = Mathf.Clamp(ortho, OTHOGRAPHIC_SIZE_MIN, OTHOGRAPHIC_SIZE_MAX);

        if (isout) {
            othographicSize = ortho;
        } else {
            if (CheckCamInCanvas(ortho)) {
                othographicSize = ortho;
                Debuger.Log("正常");
            } else {
                // First chain: corners, where two edges are crossed at once, shift both axes.
                if ((currPos.y + ortho > bounds.extents.y) && (currPos.x + ortho*SCREEN_RATIO > bounds.extents.x)) {
                    currPos = new Vector3(currPos.x - (float)(zoom * SCREEN_RATIO), currPos.y-zoom, currPos.z);
                    Debuger.Log("+y超");
                } else if ((currPos.y + ortho > bounds.extents.y) && (currPos.x - ortho * SCREEN_RATIO < -bounds.extents.x)) {
                    currPos = new Vector3(currPos.x + (float)(zoom * SCREEN_RATIO), currPos.y  - zoom, currPos.z);
                } else if ((currPos.y - ortho < -bounds.extents.y) && (currPos.x + ortho * SCREEN_RATIO > bounds.extents.x)) {
                    currPos = new Vector3(currPos.x - (float)(zoom * SCREEN_RATIO), currPos.y  + zoom, currPos.z);
                    Debuger.Log("-y超");
                } else if ((currPos.y - ortho < -bounds.extents.y) && (currPos.x - ortho * SCREEN_RATIO < -bounds.extents.x)) {
                    currPos = new Vector3(currPos.x + (float)(zoom * SCREEN_RATIO), currPos.y  + zoom, currPos.z);
                    Debuger.Log("-y超");
                }

                // Second chain: at most one single edge is corrected per call.
                if (currPos.y + ortho > bounds.extents.y) {
                    currPos = new Vector3(currPos.x, currPos.y  - zoom, currPos.z);
                    Debuger.Log("+y超");
                } else if (currPos.y - ortho < -bounds.extents.y) {
                    currPos = new Vector3(currPos.x, currPos.y  + zoom, currPos.z);
                    Debuger.Log("-y超");
                } else if (currPos.x + ortho * SCREEN_RATIO > bounds.extents.x) {
                    currPos = new Vector3(currPos.x - (float)(zoom * SCREEN_RATIO), currPos.y , currPos.z);
                    Debuger.Log("+x超");
                } else if (currPos.x - ortho * SCREEN_RATIO < -bounds.extents.x) {
                    currPos = new Vector3(currPos.x + (float)(zoom * SCREEN_RATIO), currPos.y , currPos.z);
                    Debuger.Log("-x超");
                }

                othographicSize = ortho;
            }
        }
    }
    /// <summary>
    /// The view spans ±othographic vertically and ±othographic times the aspect ratio horizontally.
    /// It is tested against ±bounds.extents, so bounds.center is not taken into account.
    /// </summary>
    private bool CheckCamInCanvas(float othographic) {
        return currPos.y + othographic <= bounds.extents.y && currPos.y - othographic >= -bounds.extents.y && currPos.x + othographic * SCREEN_RATIO <= bounds.extents.x && currPos.x - othographic * SCREEN_RATIO >= -bounds.extents.x;
    }

    public void MoveCamEnd(Gesture gesture) {
        IsMoveCamera = false;
    }

    /// <summary>
    /// Same containment test, but at the current size with the camera offset by delta.
    /// </summary>
    private bool CheckCamInCanvase(Vector2 delta) {
        return currPos.y + delta.y + othographicSize <= bounds.extents.y && currPos.y + delta.y - othographicSize >= -bounds.extents.y && currPos.x + delta.x + othographicSize * SCREEN_RATIO <= bounds.extents.x && currPos.x + delta.x - othographicSize * SCREEN_RATIO >= -bounds.extents.x;
    }

    /// <summary>
    /// Does nothing at exactly the default size or for a zero delta. The x limit is half the
    /// leftover screen width divided by 100; for example, 1920 minus 1720 gives ±1.0. The y limit
    /// uses half the leftover height with no division. z is forced to -10.
    /// </summary>
    private void MoveOthographicCam(Vector2 moveDelta) {
        if (othographicSize == OTHOGRAPHIC_SIZE_DEFAULT) return;
        if (moveDelta.x == 0 && moveDelta.y == 0) return;

        float deltaX = (moveDelta.x);
        float deltaY = (moveDelta.y);

        float moveCeiling = 0.5f * (SCREEN_WIDTH - scaledWidth) / 100f;
        float targetX = Mathf.Clamp(currPos.x + deltaX, -moveCeiling, moveCeiling);
        Debuger.LogFormat("camPos:{0}  deltaX:{1} moveCeiling:{2} targetX:{3} screenWidth:{4} scaledWidth:{5} rate:{6} DefaultOtho:{7} ortho:{8}", currPos.x, deltaX, moveCeiling, targetX, SCREEN_WIDTH, scaledWidth, scaledRate, OTHOGRAPHIC_SIZE_DEFAULT, othographicSize);
        float moveCeilingY = 0.5f * (SCREEN_HEIGHT - scaledHeight);
        float targetY = Mathf.Clamp(currPos.y + deltaY, -moveCeilingY, moveCeilingY);

        currPos = new Vector3(targetX, targetY, -10);

    }

    /// <summary>
    /// Pans against the swipe (the scene follows the finger), in world units at the current size,
    /// only when the view stays inside the bounds.
    /// </summary>
    private void MoveCam(Gesture gesture) {
        IsMoveCamera = true;
        // A span of 2 times size world units covers SCREEN_HEIGHT pixels, so each pixel equals
        // size / (height / 2). For example, size 5.76 on a 1080-pixel screen is about 0.0107 units
        // per pixel, so a 100-pixel swipe moves the camera about 1.07 units the opposite way.
        Vector2 delta = gesture.deltaPosition * (-othographicSize / (SCREEN_HEIGHT / 2));
        // A step that would leave the bounds is dropped whole, not clamped, so a large swipe near
        // an edge does nothing.
        if (CheckCamInCanvase(delta)) {
            currPos = new Vector3(currPos.x + delta.x, currPos.y + delta.y, currPos.z);
        }
    }

    private void OnDestroy() {
    }
}
