/*
 * Attaches a single serialized ThiefData value to a GameObject through Get and Set.
 */
using UnityEngine;

public class ThiefDataAgent : ValueTypeAgent<CombatObjectiveThief.ThiefData>
{
}
