/*
 * Each LateUpdate turns this object to face along the reverse of the player camera's forward,
 * doing nothing when there is no camera instance.
 */
using Fentera.Cameras;
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private void LateUpdate()
    {
        if (PlayerCamera.Instance)
        {
            Transform cameraTransform = PlayerCamera.Instance.transform;
            transform.rotation = Quaternion.LookRotation(-cameraTransform.forward);
        }
    }
}
