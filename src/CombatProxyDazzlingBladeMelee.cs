using System.Collections.Generic;
using UnityEngine;

public class CombatProxyDazzlingBladeMelee : CombatProxy
{
	protected override void OnEngage()
	{
		Targetable source = Effect.Source;
		List<Targetable> list = new List<Targetable>(CombatManager.Instance.Targets);
		ListExtensions.Shuffle(list);
		Targetable targetable = null;
		float num = float.MaxValue;
		bool flag = false;
		for (int i = 0; i < list.Count; i++)
		{
			Targetable targetable2 = list[i];
			if (!IsTarget(targetable2))
			{
				continue;
			}
			AIController component = targetable2.GetComponent<AIController>();
			if (!(component == null) && component.Mode == 0)
			{
				float num2 = source.Distance(targetable2);
				bool flag2 = !component.PoliteCombat && AIManager.Instance.CanCombatantAttack(source, component);
				if (targetable == null || (!flag && flag2) || (flag == flag2 && num2 < num))
				{
					targetable = targetable2;
					num = num2;
					flag = flag2;
				}
			}
		}
		if (targetable != null)
		{
			ApplyEffects(new CombatTarget(targetable), base.transform);
		}
		Disengage();
	}
}
