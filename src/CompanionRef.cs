/*
 * Per-companion settings set in the inspector and exposed read-only: the companion type other
 * components identify it by, a cooldown, whether companion indicators are hidden, and a health bar
 * sort priority.
 */
using UnityEngine;

using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

public class CompanionRef : MonoBehaviour
{
	[SerializeField]
	private CompanionType m_companionType;
	public CompanionType CompanionType { get { return m_companionType; } }

    [SerializeField]
	private float m_cooldown;
	public float Cooldown { get { return m_cooldown; } }

    [SerializeField]
    private bool m_hideCompanionIndicators = false;
    public bool HideCompanionIndicators { get { return m_hideCompanionIndicators; } }

    [SerializeField]
    private int m_healthBarSortPriority = 0;
    public int HealthBarSortPriority { get { return m_healthBarSortPriority; } }
}
