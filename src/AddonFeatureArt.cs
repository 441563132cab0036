/*
 * Component that holds a serialized Animator reference and offers a Play entry point.
 */
using UnityEngine;

public class AddonFeatureArt : MonoBehaviour
{
	[SerializeField] private Animator m_animator	= null;

	public void Play()
	{
	}
}
