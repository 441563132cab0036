/*
 * Exposes a serialized effect set and initializes it in Start when one is assigned.
 */
using UnityEngine;

public class EffectSetProxy : MonoBehaviour
{
	[SerializeField]
	private EffectSet m_effectSet;

	public EffectSet EffectSet
	{
		get
		{
			return m_effectSet;
		}
	}

	private void Start()
	{
		if (m_effectSet != null)
		{
			m_effectSet.Init();
		}
	}
}
