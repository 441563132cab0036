/// <summary>
/// An action that can turn projectiles back at a target, or defend against them.
/// </summary>
public interface IActionReflect
{
    bool CanReflect(CombatProxyProjectile a_projectile);

    bool CanDefend(CombatProxyProjectile a_projectile);

    void OnReflect(CombatProxyProjectile a_projectile);

    void OnDefend(CombatProxyProjectile a_projectile);

    Targetable GetReflectTarget(CombatProxyProjectile a_projectile);
}
