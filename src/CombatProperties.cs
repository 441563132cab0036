/*
 * Serializable data: hit and parry effect suffixes, and named tags with a time.
 */
using System;
using UnityEngine;

[Serializable]
public class CombatSourceInfo
{
    public string HitEffectSuffix;

    public string ParryEffectSuffix;
}

[Serializable]
public class CombatTag
{
    public string Name;
    public float Time;
}
