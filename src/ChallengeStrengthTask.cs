/*
 * Sets the player's weapon damage multiplier from health, rising linearly from the clamped base at
 * zero health to 1 at 100 health.
 */
using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Bespoke")]
[Name("Challenge Strength")]
public class ChallengeStrengthTask : ActionTask
{
    [SerializeField, HideInInspector]
    [RequiredField]
    public BBParameter<float> m_base;

    protected override void OnExecute()
    {
        float @base = Mathf.Clamp01(this.m_base.value);
        float health = Player.Instance.Health.Get();
        // E.g. base 0.5 and health 40 give 0.005 * 40 + 0.5 = 0.7.
        float multiplier = (1f - @base) / 100f * health + @base;

        Player.Instance.WeaponDamageMultiplier = multiplier;

        this.EndAction();
    }
}
