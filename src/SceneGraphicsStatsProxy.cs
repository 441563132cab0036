/*
 * Walks a spawned player proxy through every nav point of the current Level and hands the camera
 * pose at each point to the static OnProcess callback. OnBeginProcess runs before the walk and
 * OnEndProcess after it. InstantiatePlayerProxy must run before Process, because the walk moves
 * the proxy it creates. ProcessScreenshots disables the player camera, poses its transform for
 * each entry, captures a file, and then calls OnScreenshots. The callbacks and the instance are
 * static, so they are shared by every copy of this component.
 */
using System.Collections;
using System.Collections.Generic;
using Fentera.Cameras;
using UnityEngine;

/// <summary>
/// The scene graphics stats proxy instantiates a playable player which is moved to each nav point of the level and calls a process
/// event at each point
/// </summary>
[ExecuteInEditMode]
public class SceneGraphicsStatsProxy : MonoBehaviour
{
    public delegate void ProcessEventDelegate(SceneGraphicsStatsProxy a_proxy);
    public delegate void ProcessDelegate(SceneGraphicsStatsProxy a_proxy, Vector3 a_cameraPosition, Quaternion a_cameraRotation);
    public delegate void ScreenshotEventDelegate(SceneGraphicsStatsProxy a_proxy);

    public class Screenshot
    {
        public Vector3 CameraPosition;
        public Quaternion CameraRotation;
        public string Filename;
        public string Title;
    }

    [SerializeField]
    PlayerProxy m_playerProxyPrefab;

    [SerializeField]
    PlayerCamera m_playerCameraPrefab;

    [SerializeField]
    float m_clearDelay = 0.1f;

    [SerializeField]
    float m_preProcessDelay = 0.1f;

    [SerializeField]
    float m_postProcessDelay = 0.1f;

    [SerializeField]
    bool m_teleportOut = true;

    [SerializeField]
    [HideInInspector]
    bool m_takeScreenshots;

    /// <summary>
    /// Holds the most recent instance to run Awake. OnDestroy clears it whichever instance is
    /// destroyed.
    /// </summary>
    static SceneGraphicsStatsProxy m_instance;
    static ProcessEventDelegate m_onBeginProcess;
    static ProcessEventDelegate m_onEndProcess;
    static ProcessDelegate m_onProcess;
    static ScreenshotEventDelegate m_onScreenshots;

    PlayerProxy m_playerProxy;

    public static SceneGraphicsStatsProxy Instance
    {
        get { return m_instance; }
    }

    public static ProcessEventDelegate OnBeginProcess
    {
        get { return m_onBeginProcess; }
        set { m_onBeginProcess = value; }
    }

    public static ProcessEventDelegate OnEndProcess
    {
        get { return m_onEndProcess; }
        set { m_onEndProcess = value; }
    }

    public static ProcessDelegate OnProcess
    {
        get { return m_onProcess; }
        set { m_onProcess = value; }
    }

    public static ScreenshotEventDelegate OnScreenshots
    {
        get { return m_onScreenshots; }
        set { m_onScreenshots = value; }
    }

    public bool TakeScreenshots
    {
        get { return m_takeScreenshots; }
        set { m_takeScreenshots = value; }
    }

    /// <summary>
    /// Returns the serialized prefab reference, not the live camera that the coroutines use.
    /// </summary>
    public PlayerCamera PlayerCamera
    {
        get { return m_playerCameraPrefab; }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Instantiate the player proxy at the level's player spawn
    /// </summary>
    public void InstantiatePlayerProxy()
    {
        Transform playerSpawn = Level.Instance.PlayerSpawn;
        m_playerProxy = Instantiate(m_playerProxyPrefab, playerSpawn.position, playerSpawn.rotation);
    }

    /// <summary>
    /// Starts the coroutine that moves the player proxy to each nav point
    /// within the level, and calls the process event after each iteration
    /// </summary>
    public void Process()
    {
        StartCoroutine(DoProcess());
    }

    public void ProcessScreenshots(List<Screenshot> a_screenshots)
    {
        StartCoroutine(DoProcessScreenshots(a_screenshots));
    }

    IEnumerator DoProcess()
    {
        // Polls once per frame with no timeout until a begin handler is assigned, so a caller can
        // start Process before wiring up the callbacks.
        while (m_onBeginProcess == null)
        {
            yield return null;
        }

        m_onBeginProcess(this);

        // The camera transform is looked up once, and its pose is read at each point after the
        // proxy has moved.
        Transform cameraTransform = PlayerCamera.Instance.transform;

        // Nav points are copied up front, so changes to the level's list during the walk do not
        // affect this pass.
        Vector3[] testPoints = Level.Instance.GetAllNavPoints().ToArray();
        foreach (var testPoint in testPoints)
        {
            if (m_teleportOut)
            {
                // When m_teleportOut is set, the proxy is first parked at a fixed position for the
                // clear delay, so each point is reached from there rather than from the previous
                // point.
                m_playerProxy.transform.position = new Vector3(9999, 9999, 9999);
            }
            
            // A delay of zero or less skips that wait entirely.
            if (m_clearDelay > 0)
            {
                yield return new WaitForSeconds(m_clearDelay);
            }
            
            m_playerProxy.transform.position = testPoint;

            if (m_preProcessDelay > 0)
            {
                yield return new WaitForSeconds(m_preProcessDelay);
            }

            // Waiting for the end of the frame lets the frame at the new position finish rendering
            // before OnProcess reads the camera pose.
            yield return new WaitForEndOfFrame();
            
            m_onProcess(this, cameraTransform.position, cameraTransform.rotation);

            if (m_postProcessDelay > 0)
            {
                yield return new WaitForSeconds(m_postProcessDelay);
            }
        }

        m_onEndProcess(this);
    }

    IEnumerator DoProcessScreenshots(List<Screenshot> a_screenshots)
    {
        PlayerCamera camera = PlayerCamera.Instance;
        Transform cameraTransform = camera.transform;

        // Disabling the component stops its per-frame callbacks while the transform is set
        // directly below.
        camera.enabled = false;

        for (int i = 0; i < a_screenshots.Count; i++)
        {
            var screenshot = a_screenshots[i];
            cameraTransform.position = screenshot.CameraPosition;
            cameraTransform.rotation = screenshot.CameraRotation;
            // The first yield lets a frame render with the new pose. The end-of-frame wait then
            // places the capture request after that rendering, and the trailing yield gives the
            // capture a frame before the camera moves on.
            yield return null;
            yield return new WaitForEndOfFrame();
            ScreenCapture.CaptureScreenshot(screenshot.Filename);
            yield return null;
        }

        // Called after every capture has been requested. OnProcess and OnScreenshots are called
        // without a null check, so each must be assigned before the pass reaches it.
        m_onScreenshots(this);
    }
}
