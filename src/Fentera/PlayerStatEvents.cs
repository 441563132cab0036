/*
 * Declares a listener type for stat events and one empty StatEvent subclass per player stat and
 * phase. None of these classes adds members. Each exists as a distinct type because EventManager
 * keys events by exact runtime type and listeners bind by type, so each subclass is its own
 * channel.
 */
using UnityEngine;

namespace Fentera
{
	/// <summary>
	/// Adds nothing to EventListener; StatEvent only constrains the type parameter.
	/// </summary>
	public class PlayerStatEventListener : EventListener<StatEvent>
	{
    }

	/// <summary>
	/// The OnModified types are separate from the OnModify types below, so listeners bound to one
	/// are not run by the other.
	/// </summary>
	public class PlayerStatEventOnModifiedDefenceArmour : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedDefenceHelm : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedDefenceRings : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedDefenceShield : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedDefenceTotal : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedFame : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedFood : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedGold : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedHealth : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedMaxHealth : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedPoints : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedPoison : StatEvent
	{
	}

	public class PlayerStatEventOnModifiedPoisonCounter : StatEvent
	{
	}

	public class PlayerStatEventOnModifyDefenceArmour : StatEvent
	{
	}

	public class PlayerStatEventOnModifyDefenceHelm : StatEvent
	{
	}

	public class PlayerStatEventOnModifyDefenceRings : StatEvent
	{
	}

	public class PlayerStatEventOnModifyDefenceShield : StatEvent
	{
	}

	public class PlayerStatEventOnModifyDefenceTotal : StatEvent
	{
	}

	public class PlayerStatEventOnModifyFame : StatEvent
	{
	}

	public class PlayerStatEventOnModifyFood : StatEvent
	{
	}

	public class PlayerStatEventOnModifyGold : StatEvent
	{
	}

	public class PlayerStatEventOnModifyHealth : StatEvent
	{
	}

	public class PlayerStatEventOnModifyMaxHealth : StatEvent
	{
	}

	public class PlayerStatEventOnModifyPoints : StatEvent
	{
	}

	public class PlayerStatEventOnModifyPoison : StatEvent
	{
	}

	public class PlayerStatEventOnModifyPoisonCounter : StatEvent
	{
	}
}
