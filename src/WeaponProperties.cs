using System;

/// <summary>
/// The combat tuning of a kind of weapon (one-handed, two-handed, dual-wielded), set on the CombatManager and
/// looked up by handedness.
/// </summary>
[Serializable]
public class WeaponProperties
{
}
