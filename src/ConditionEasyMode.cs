/*
 * Passes when the settings manager exists and the general apprentice mode setting is on.
 */
using Fentera.Settings;

public class ConditionEasyMode : Condition
{
	public override bool Check()
	{
		SettingsManager instance = SettingsManager.Instance;
		if (object.ReferenceEquals(instance, null))
		{
			// Without a settings manager this reports false.
			return false;
		}
		return instance.GeneralSettings.ApprenticeMode;
	}
}
