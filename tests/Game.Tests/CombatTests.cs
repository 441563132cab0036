using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Combat: the animator proxy tells an action when its animation state is left.
    [Collection("EngineLoop")]
    public class CombatTests
    {
        [Fact]
        public void AnimatorProxyCallsTheExitDelegateOnceWhenItsStateIsLeft()
        {
            Animator animator = new GameObject("model").AddComponent<Animator>();
            AnimatorProxy proxy = new AnimatorProxy(animator);
            int exits = 0;
            proxy.SetStateExitedDelegate("Attack", a_state => ++exits);

            animator.Play("Attack");
            proxy.LateUpdate();
            Assert.Equal(0, exits);

            animator.Play("Idle");
            proxy.LateUpdate();
            animator.Play("Attack");
            proxy.LateUpdate();
            animator.Play("Idle");
            proxy.LateUpdate();
            Assert.Equal(1, exits);
        }
    }
}
