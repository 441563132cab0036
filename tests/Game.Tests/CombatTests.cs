/*
 * The tests build bare combatants with one helper and advance the shared engine loop with
 * EngineLoop.Step, so new components start and deferred destroys land before anything is checked.
 * They then test damage through an effect container, team relationships and attack rules, a radius
 * search by team, and the animator proxy's state-exit callback. Being in the "EngineLoop"
 * collection, the class runs serially with the other tests that drive that loop.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Combat: effects dealt through an effect container reach a Targetable's Destroyable; teams decide who may
    // attack whom and whom a search finds; the animator proxy tells an action when its animation state is left.
    [Collection("EngineLoop")]
    public class CombatTests
    {
        /// <summary>
        /// Makes a GameObject holding a Targetable on the given team and a Destroyable whose two
        /// on-destroy lists are overwritten with empty arrays through JsonUtility.
        /// </summary>
        private static Targetable MakeTargetable(string a_name, TeamType a_team)
        {
            GameObject go = new GameObject(a_name);
            Targetable targetable = go.AddComponent<Targetable>();
            targetable.Team = a_team;
            JsonUtility.FromJsonOverwrite("{\"m_onDestroyActivate\": [], \"m_onDestroyDeactivate\": []}", go.AddComponent<Destroyable>());
            return targetable;
        }

        [Fact]
        public void HitThroughEffectContainerLowersHealthAndKillsAtZero()
        {
            Targetable source = MakeTargetable("source", TeamType.Player);
            Targetable target = MakeTargetable("target", TeamType.Enemy);
            // The container is a child of the source, and the damage effect of 60 is a child of
            // the container; one step lets both start before use.
            CombatEffectContainer container = Host.Boot.Child<CombatEffectContainer>(source, "attack");
            CombatEffectDamage damage = Host.Boot.Child<CombatEffectDamage>(container, "damage");
            JsonUtility.FromJsonOverwrite("{\"m_amount\": 60}", damage);
            EngineLoop.Step(0.1f);
            // CanProcess is static, so this setting stays in force for any later test that reads
            // it.
            CombatEffect.CanProcess = true;

            Destroyable health = target.Destroyable;
            container.Apply(new CombatTarget(target), container.transform);
            // By these assertions a fresh Destroyable holds 100: one 60-point hit leaves 40 and
            // the target alive.
            Assert.Equal(40.0f, health.CurrentHealth);
            Assert.False(health.IsDead);

            container.Apply(new CombatTarget(target), container.transform);
            // The second hit would reach -20, but health is held at 0 and the target counts as
            // dead.
            Assert.Equal(0.0f, health.CurrentHealth);
            Assert.True(health.IsDead);
        }

        [Fact]
        public void OnlyLivingVisibleEnemiesCanBeAttacked()
        {
            Targetable player = MakeTargetable("player", TeamType.Player);
            Targetable ally = MakeTargetable("ally", TeamType.Player);
            Targetable enemy = MakeTargetable("enemy", TeamType.Enemy);
            EngineLoop.Step(0.1f);

            Assert.Equal(RelationshipType.Self, player.GetRelationship(player));
            Assert.Equal(RelationshipType.Ally, player.GetRelationship(ally));
            Assert.Equal(RelationshipType.Enemy, player.GetRelationship(enemy));
            Assert.True(player.CanAttack(enemy));
            Assert.False(player.CanAttack(ally));

            // Hidden alone blocks attack and is cleared again, so the next check tests health
            // only.
            enemy.Hidden = true;
            Assert.False(player.CanAttack(enemy));
            enemy.Hidden = false;

            enemy.Destroyable.CurrentHealth = 0.0f;
            Assert.False(player.CanAttack(enemy));
        }

        [Fact]
        public void RadiusSearchFindsOnlyTheTeamsAskedForWithinReach()
        {
            // Targetables left by earlier tests share the scene; Object.Destroy is deferred, so a
            // step is needed before they are gone.
            foreach (Targetable left in Object.FindObjectsOfType<Targetable>())
                Object.Destroy(left.gameObject);
            EngineLoop.Step(0.1f);

            CombatManager manager = new GameObject("combat").AddComponent<CombatManager>();
            Targetable player = MakeTargetable("player", TeamType.Player);
            Targetable ally = MakeTargetable("ally", TeamType.Player);
            Targetable near = MakeTargetable("near", TeamType.Enemy);
            Targetable far = MakeTargetable("far", TeamType.Enemy);
            ally.transform.position = new Vector3(1.0f, 0.0f, 0.0f);
            // At distance sqrt(9 + 16) = 5, near is inside the 10 radius; far at 30 is outside;
            // ally at 1 is inside but on the player's own team.
            near.transform.position = new Vector3(3.0f, 0.0f, 4.0f);
            far.transform.position = new Vector3(30.0f, 0.0f, 0.0f);
            EngineLoop.Step(0.1f);

            BetterList<Targetable> found = player.EnumerateWithinRadius(10.0f, player.GetEnemyTeams());
            Assert.Equal(1, found.size);
            Assert.Same(near, found[0]);

            // Removes the manager so later tests don't find it.
            Object.Destroy(manager.gameObject);
            EngineLoop.Step(0.1f);
        }

        [Fact]
        public void AnimatorProxyCallsTheExitDelegateOnceWhenItsStateIsLeft()
        {
            Animator animator = new GameObject("model").AddComponent<Animator>();
            AnimatorProxy proxy = new AnimatorProxy(animator);
            int exits = 0;
            proxy.SetStateExitedDelegate("Attack", a_state => ++exits);

            animator.Play("Attack");
            // Entering Attack alone fires nothing.
            proxy.LateUpdate();
            Assert.Equal(0, exits);

            animator.Play("Idle");
            proxy.LateUpdate();
            animator.Play("Attack");
            proxy.LateUpdate();
            animator.Play("Idle");
            proxy.LateUpdate();
            // The state is left twice but one call is expected: the delegate fires on the first
            // leaving only.
            Assert.Equal(1, exits);
        }
    }
}
