/*
 * Unlocks when an object is destroyed by an artifact ability whose card matches m_card, and the
 * destroyed object's AI reference is one listed in m_ai.
 */
using System.Linq;
using UnityEngine;

public class Achievement_Karma : Achievement
{
	[SerializeField]
	private AIRefLink[] m_ai;

	[SerializeField]
	private CardLink m_card;

	public override void Load()
	{
		base.Load();

		Destroyable.OnDestroyableDestroyed += OnDestroyableDestroyed;
	}

	public override void Unload()
	{
		Destroyable.OnDestroyableDestroyed -= OnDestroyableDestroyed;

		base.Unload();
	}

	private void OnDestroyableDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
	{
		// The top container of the effect chain, not the immediate container, is the source that
		// gets tested.
		var ability = CombatUtils.GetTopContainer(a_container) as Ability;
		if (ability != null && ability.Category == CombatCategory.Artifact && ability.Card != null && ability.Card.AssetGuid == m_card.AssetGuid)
		{
			var ai = a_destroyable.GetComponent<AI>();
			if (ai != null && ai.Ref != null)
			{
				var aiGuid = ai.Ref.AssetGuid;
				if (m_ai.Any(a => a.AssetGuid == aiGuid))
				{
					AchievementManager.Instance.UnlockAchievement(this);
				}
			}
		}
	}
}
