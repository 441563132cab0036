/*
 * Serializable copy of a Transform's world position and rotation taken at construction; later
 * changes to the Transform don't reach it.
 */
using System;
using UnityEngine;

[Serializable]
public class TransformInfo
{
	public Vector3 position;
	public Quaternion rotation;

	//------------------------------------------------------------------------
	public TransformInfo()
	{
	}

	//------------------------------------------------------------------------
	public TransformInfo(Transform transform)
	{
		position = transform.position;
		rotation = transform.rotation;
	}
}
