/*
 * Debug menu actions that switch the environment to a fixed state. The first six pass an
 * EnvironmentStateType value to EnvironmentStateManager.ChangeState. The seven caravan actions
 * pass an EnvironmentStateCaravanType value instead, so ChangeState is reached through two
 * overloads chosen by argument type. Each method is independent and keeps no state of its own.
 */
using Fentera;
using Fentera.EnvironmentalStates;

public static class DebugMenu_Environment
{
	const string k_category = "Environment";

	[Debug("Day", "")]
	[DebugCategory("Environment")]
	static void ChangeStateDay()
	{
		// Instance is tested before use, so choosing the item with no manager present does nothing
		// rather than failing.
		if (EnvironmentStateManager.Instance)
		{
			// The state is applied at once from the menu, with no check of the current state, so
			// picking the active state calls ChangeState again.
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateType.Day);
		}
	}
	[Debug("Morning", "")]
	[DebugCategory("Environment")]
	static void ChangeStateMorning()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateType.Morning);
		}
	}
	[Debug("Night", "")]
	[DebugCategory("Environment")]
	static void ChangeStateNight()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateType.Night);
		}
	}

	[Debug("Rain", "")]
	[DebugCategory("Environment")]
	static void ChangeStateRain()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateType.Rain);
		}
	}
	[Debug("Sunset", "")]
	[DebugCategory("Environment")]
	static void ChangeStateSunset()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateType.Sunset);
		}
	}
	[Debug("Corruption", "")]
	[DebugCategory("Environment")]
	static void ChangeStateCorruption()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateType.Corruption);
		}
	}

	/// <summary>
	/// From here on, the argument is the caravan enum, so the caravan overload of ChangeState is
	/// used.
	/// </summary>
	[Debug("Caravan - Day", "")]
	[DebugCategory("Environment")]
	static void ChangeStateCaravanDay()
	{
		if (EnvironmentStateManager.Instance)
		{
			// Caravan Day is a different enum value from the general Day above, so the two menu
			// items are not interchangeable.
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateCaravanType.Day);
		}
	}

	[Debug("Caravan - Night", "")]
	[DebugCategory("Environment")]
	static void ChangeStateCaravanNight()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateCaravanType.Night);
		}
	}

	[Debug("Caravan - Sunset", "")]
	[DebugCategory("Environment")]
	static void ChangeStateCaravanSunset()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateCaravanType.Sunset);
		}
	}

	[Debug("Caravan - Sunrise", "")]
	[DebugCategory("Environment")]
	static void ChangeStateCaravanSunrise()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateCaravanType.Sunrise);
		}
	}

	[Debug("Caravan - Overcast", "")]
	[DebugCategory("Environment")]
	static void ChangeStateCaravanOvercast()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateCaravanType.Overcast);
		}
	}

	[Debug("Caravan - Storm", "")]
	[DebugCategory("Environment")]
	static void ChangeStateCaravaStorm()
	{
		// Same guard and call pattern as the other caravan items; only the enum value differs.
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateCaravanType.Storm);
		}
	}

	[Debug("Caravan - Eerie", "")]
	[DebugCategory("Environment")]
	static void ChangeStateCaravaEerie()
	{
		if (EnvironmentStateManager.Instance)
		{
			EnvironmentStateManager.Instance.ChangeState(EnvironmentStateCaravanType.Eerie);
		}
	}
}
