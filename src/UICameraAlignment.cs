/*
 * Each late update, including in the editor, moves this object so that it sits relative to the
 * target as it currently sits relative to the camera, with scale divided out. Init must supply
 * both transforms first, and Done resets the object to the origin.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UICameraAlignment : MonoBehaviour
{
	private Transform m_camera;

	private Transform m_target;

	private void LateUpdate()
	{
		Matrix4x4 matrix4x = base.transform.worldToLocalMatrix * m_camera.localToWorldMatrix;
		Matrix4x4 lHS = matrix4x.inverse;
		Vector3 s = new Vector3(1f / lHS.GetColumn(0).magnitude, 1f / lHS.GetColumn(1).magnitude, 1f / lHS.GetColumn(2).magnitude);
		Matrix4x4 matrix4x2 = m_target.localToWorldMatrix * Matrix4x4.Scale(s) * lHS;
		base.transform.position = matrix4x2.GetColumn(3);
		base.transform.rotation = Quaternion.LookRotation(matrix4x2.GetColumn(2), matrix4x2.GetColumn(1));
	}

	private void OnDestroy()
	{
		Done();
	}

	public void Init(Transform a_camera, Transform a_target)
	{
		m_camera = a_camera;
		m_target = a_target;
	}

	public void Done()
	{
		if ((bool)base.transform)
		{
			base.transform.position = Vector3.zero;
			base.transform.rotation = Quaternion.identity;
		}
	}
}
