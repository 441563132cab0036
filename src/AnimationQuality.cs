/*
 * Each time it is enabled, sets the skinning quality of every SkinnedMeshRenderer on this object
 * and its children, or only its own renderer when not recursive.
 */
using UnityEngine;

public class AnimationQuality : MonoBehaviour
{
	[SerializeField] SkinQuality m_quality;
	[SerializeField] bool m_recursive = true;
	
	void OnEnable()
	{
		if (m_recursive)
		{
			var skins = GetComponentsInChildren<SkinnedMeshRenderer>();
			if (skins != null)
			{
				for (int i = 0; i < skins.Length; ++i)
				{
					skins[i].quality = m_quality;
				}
			}
		}
		else
		{
			SkinnedMeshRenderer skin = GetComponent<SkinnedMeshRenderer>();
			if (skin != null)
			{
				skin.quality = m_quality;
			}
		}
	}
}
