/*
 * Rebinds this skinned mesh to another skeleton by name. RemapBones searches below the given root
 * for the configured root bone and for each bone name, and assigns the results.
 */
using UnityEngine;

[RequireComponent(typeof(SkinnedMeshRenderer))]
public class SkinnedAttachment : MonoBehaviour
{
	[SerializeField]
	private string m_rootName;

	[SerializeField]
	private string[] m_boneNames;

	private SkinnedMeshRenderer m_skinnedAttach;

	private static Transform FindBone(Transform root, string boneName)
	{
		Transform transform = ObjectUtils.FindChild(root, boneName);
		return transform;
	}

	public void RemapBones(Transform root)
	{
		SkinnedMeshRenderer skinnedMeshRenderer = base.GetComponent<SkinnedMeshRenderer>();
		skinnedMeshRenderer.rootBone = SkinnedAttachment.FindBone(root, this.m_rootName);
		// Index i of m_boneNames becomes bone i, so the name order must match the order the mesh's
		// bone weights expect.
		Transform[] array = new Transform[this.m_boneNames.Length];
		for (int i = 0; i < this.m_boneNames.Length; i++)
		{
			array[i] = SkinnedAttachment.FindBone(root, this.m_boneNames[i]);
		}
		skinnedMeshRenderer.bones = array;
	}
}
