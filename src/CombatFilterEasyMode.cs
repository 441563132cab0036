/*
 * Passes when the general settings have ApprenticeMode on. The entity and container are ignored,
 * and a missing SettingsManager fails.
 */
using Fentera.Settings;

public class CombatFilterEasyMode : CombatFilter
{
	public CombatFilterEasyMode()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		SettingsManager instance = SettingsManager.Instance;
		if (ReferenceEquals(instance, null))
		{
			return false;
		}
		return instance.GeneralSettings.ApprenticeMode;
	}
}
