/*
 * Draws a selected card slot as a translucent card-sized box at the object's pose, plus a short
 * line along its up axis.
 */
using UnityEngine;

public class CardParticleStructureCard : MonoBehaviour
{
	private void OnDrawGizmosSelected()
	{
		Vector3 position = transform.position;
		Quaternion rotation = transform.rotation;

		Matrix4x4 cubeTransform = Matrix4x4.TRS(position, rotation, new Vector3(0.09f, 0.005f, 0.18f));
		Gizmos.matrix = cubeTransform;
		Gizmos.color = new Color(0.0f, 0.5f, 1.0f, 0.5f);
		Gizmos.DrawCube(Vector3.zero, Vector3.one);
		// Back to world space for the line.
		Gizmos.matrix = Matrix4x4.identity;

		Gizmos.color = new Color(1.0f, 0.5f, 0.0f, 1.0f);
		Gizmos.DrawLine(position, position + transform.up * 0.1f);
		
	}
}
