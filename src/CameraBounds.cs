/*
 * Draws a cyan wire rectangle in the editor around this object, sized to the main UI camera's
 * orthographic view.
 */
using UnityEngine;

public class CameraBounds : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        float size = (UICamera.mainCamera.orthographicSize * 2.0f);
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position, new Vector3(size * UICamera.mainCamera.aspect, size, 0));
    }
}
