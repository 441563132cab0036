using Fentera;
using Fentera.Cameras;
using InControl;
using UnityEngine;

public class PlayerCombatAimHelper : PlayerCombatHelper
{
    private float m_targetYaw;
    private float m_yawVelocity;

    [SerializeField]
    private Vector2 m_aimSmoothTime = new Vector2(0.01f, 0.1f);

    [SerializeField]
    private float m_cameraOffset = 3.0f;

    /// <summary>
    /// Gets the target position.
    /// </summary>
    public override Vector3 TargetPosition
    {
        get { return base.transform.position + base.transform.forward * this.Range; }
    }

    /// <summary>
    /// Gets whether the camera should show before the throw.
    /// </summary>
    public override bool ShowCameraBeforeThrow
    {
        get { return true; }
    }

    /// <summary>
    /// Gets the camera position.
    /// </summary>
    public override Vector3 CameraPosition
    {
        get
        {
            // The camera sits m_cameraOffset units from the helper, horizontally toward the
            // current camera. If the camera is straight above, Normalize yields zero and the
            // position is the helper itself.
            Vector3 camDiff = PlayerCamera.Instance.transform.position - base.transform.position;
            camDiff.y = 0.0f;
            camDiff.Normalize();
            return base.transform.position + camDiff * m_cameraOffset;
        }
    }

    /// <summary>
    /// Move to a position.
    /// </summary>
    /// <param name="a_position">The position to move to.</param>
    /// <param name="a_tolerance">The positional tolerance between the current position.</param>
    public override void MoveTo(Vector3 a_position, float a_tolerance = 0.5f)
    {
        // Only the facing changes here. The resulting yaw becomes the target that OnProcess turns
        // toward.
        base.transform.LookAt(a_position, base.transform.up);
        m_targetYaw = base.transform.eulerAngles.y;
    }

    /// <summary>
    /// Called when processed.
    /// </summary>
    /// <param name="a_dt">The amount of time in seconds since the last update.</param>
    /// <returns>True to continue, false to cancel.</returns>
    protected override bool OnProcess(float a_dt)
    {
        if (Fentera.InputManager.ActiveDeviceClass == InputDeviceClass.Controller)
        {
            // find the best direction from the input
            Vector2 rightStickDir = Fentera.InputManager.Instance.GetRelativeAxis(InputAxis.Move);
            // A squared magnitude of 0.01 means a stick deflection of 0.1. Smaller input keeps the
            // previous target yaw.
            if (rightStickDir.sqrMagnitude > 0.01f)
            {
                Vector2 rightStickNormalized = rightStickDir.normalized;
                // Yaw is measured clockwise from forward: stick (1, 0) gives 90 degrees.
                m_targetYaw = Mathf.Atan2(
                    rightStickNormalized.x,
                    rightStickNormalized.y) * Mathf.Rad2Deg;
            }
        }
        else
        {
            // find a new direction based on the mouse
            Ray mouseRay = PlayerCamera.Instance.Camera.ScreenPointToRay(Input.mousePosition);
            Plane groundPlane = new Plane(Vector3.up, this.transform.position);
            float distanceToPlane;
            // If the ray misses the plane, for example when parallel to it, the previous target
            // yaw is kept.
            if (groundPlane.Raycast(mouseRay, out distanceToPlane))
            {
                Vector3 mouseHit = mouseRay.GetPoint(distanceToPlane);

                Vector3 mouseDiff = mouseHit - this.transform.position;
                mouseDiff.y = 0.0f;
                mouseDiff.Normalize();
                m_targetYaw = Mathf.Atan2(mouseDiff.x, mouseDiff.z) * Mathf.Rad2Deg;
            }
        }

        // slowly try match the angle
        float currentYaw = this.transform.eulerAngles.y;
        float diffAngle = Mathf.DeltaAngle(currentYaw, m_targetYaw);
        // Larger turns smooth more slowly. With the defaults, 0 degrees takes 0.01 s, 90 degrees
        // 0.055 s and 180 degrees 0.1 s.
        float angleTime = Mathf.Abs(diffAngle) / 180.0f;
        float aimSmoothTime = Mathf.Lerp(m_aimSmoothTime.x, m_aimSmoothTime.y, angleTime);

        // Unscaled time keeps aiming responsive while the game's time scale is slowed or zero.
        currentYaw = Mathf.SmoothDampAngle(currentYaw, m_targetYaw, ref m_yawVelocity, aimSmoothTime, float.MaxValue, Time.unscaledDeltaTime);

        // update this object's position and rotation
        Transform playerTransform = PlayerController.Instance.transform;
        Vector3 currentPosition = playerTransform.position;
        base.transform.position = currentPosition;

        Vector3 arm = Quaternion.Euler(0f, currentYaw, 0f) * Vector3.forward;
        Vector3 targetPosition = currentPosition + arm * this.Range;
        base.transform.LookAt(targetPosition, base.transform.up);

        // sync player rotation
        playerTransform.rotation = base.transform.rotation;

        return true;
    }
}
