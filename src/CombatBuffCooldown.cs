/// <summary>
/// A buff whose effects stand while the player's weapon or artifact ability is available (or, by its condition,
/// while it is not).
/// </summary>
public class CombatBuffCooldown : CombatBuff
{
    public CombatBuffCooldown(CombatEffectBuffCooldown a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Update()
    {
        CombatEffectBuffCooldown effect = (CombatEffectBuffCooldown)Effect;
        // Any setting other than Weapon is looked up as the artifact ability.
        AbilitySource source = effect.CooldownAbility == CombatEffectBuffCooldown.Ability.Weapon ? AbilitySource.Weapon : AbilitySource.Artifact;
        Ability ability = PlayerUtils.GetPlayerAbility(Target as PlayerController, source, AbilityCategory.None);
        // A missing ability counts as unavailable.
        bool available = ability != null && ability.CanUse;

        // With the Available condition, the effects apply while the ability is usable. With any
        // other condition, they apply while it is not.
        SetApplied(available == (effect.CooldownCondition == CombatEffectBuffCooldown.Condition.Available));
    }
}
