/*
 * Base for filters that combine other filters. Start gathers CombatFilter components from this
 * transform's children into Filters, which stays null until Start runs.
 */
using System.Linq;

public abstract class CombatFilterGroup : CombatFilter
{
	private CombatFilter[] m_filters;

	protected CombatFilter[] Filters
	{
		get
		{
			return m_filters;
		}
	}

	protected CombatFilterGroup()
		: base()
	{
	}

	private void Start()
	{
		m_filters = ObjectUtils.GetChildren<CombatFilter>(base.transform).ToArray();
	}
}
