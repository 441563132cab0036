/*
 * Retargets this object's skinned mesh onto the skeleton used by m_copyFrom. Copy replaces each
 * current bone with the transform of the same name found under the source's root bone, keeping the
 * index order. It then copies the source's bounds and root bone.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SkinnedMeshRenderer))]
public class SkinnedMeshCopy : MonoBehaviour
{
	[SerializeField]
	private SkinnedMeshRenderer m_copyFrom;

	private SkinnedMeshRenderer CopyFrom
	{
		get
		{
			return this.m_copyFrom;
		}
	}

	private SkinnedMeshRenderer CopyTo
	{
		get
		{
			return base.GetComponent<SkinnedMeshRenderer>();
		}
	}

	public void Copy()
	{
		SkinnedMeshRenderer copyFrom = this.CopyFrom;
		SkinnedMeshRenderer copyTo = this.CopyTo;
		List<Transform> list = new List<Transform>();
		// Names are read from the current bones before the array is replaced, and the index order
		// is kept so bone weights still line up.
		for (int i = 0; i < copyTo.bones.Length; i++)
		{
			string name = copyTo.bones[i].name;
			Transform item = ObjectUtils.FindChild(copyFrom.rootBone, name);
			list.Add(item);
		}
		copyTo.bones = list.ToArray();
		copyTo.localBounds = copyFrom.localBounds;
		copyTo.rootBone = copyFrom.rootBone;
	}
}
