 /*
  * Passes only for a CombatEffectProxy whose proxy prefab is a CombatProxyProjectile; every other
  * container or prefab fails.
  */
 using UnityEngine;

public class CombatFilterProjectile : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		CombatEffectProxy proxyEffect = a_container as CombatEffectProxy;
		if ( proxyEffect != null ) {
			CombatProxyProjectile projectile = proxyEffect.ProxyPrefab as CombatProxyProjectile;
			return projectile != null;
		}
		return false;
	}
}
