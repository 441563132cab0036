using UnityEngine;

public delegate void ProjectileOwnerCancelDelegate(ICombatProjectileOwner a_owner);
public delegate void ProjectileOwnerDelegate(ICombatProjectileOwner a_owner, CombatProxyProjectile a_projectile);

/// <summary>
/// Something that fires projectiles, which the player can learn of (CombatManager.ProjectileOwners) to reflect or
/// avoid them.
/// </summary>
public interface ICombatProjectileOwner
{
    TeamType Team { get; }

    Transform ProjectileTransform { get; }

    ICombatEffectContainer ProfileEffectContainer { get; }

    bool CanReflect { get; }

    ProjectileOwnerCancelDelegate OnProjectileCancelled { get; set; }

    ProjectileOwnerDelegate OnProjectileEngaged { get; set; }

    ProjectileOwnerDelegate OnProjectileDisengaged { get; set; }

    /// <summary>
    /// When a projectile about to be fired would hit the target, if it would.
    /// </summary>
    float? TestForFutureHit(Targetable a_target, bool a_reflectOnly);
}
