using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's menus on the NGUI stand-in: tweens run with the frame loop's time.
    [Collection("EngineLoop")]
    public class NguiTests
    {
        static void Wire(object a_target, string a_field, object a_value)
        {
            a_target.GetType().GetField(a_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(a_target, a_value);
        }

        [Fact]
        public void StrikethroughGrowsToItsSpriteWidthOverTheTweenThenStops()
        {
            GameObject go = new GameObject("strikethrough");
            UIObjectiveStrikethrough strike = go.AddComponent<UIObjectiveStrikethrough>();
            UIPanel panel = go.AddComponent<UIPanel>();
            UISprite sprite = go.AddComponent<UISprite>();
            TweenWidth tween = go.AddComponent<TweenWidth>();
            tween.enabled = false;
            tween.duration = 0.5f;
            sprite.width = 120;
            Wire(strike, "m_panel", panel);
            Wire(strike, "m_sprite", sprite);
            Wire(strike, "m_tweenWidth", tween);
            bool finished = false;
            EventDelegate.Add(tween.onFinished, () => finished = true);

            strike.Hide();
            strike.Play();
            Assert.True(panel.enabled);
            Assert.Equal(0, sprite.width);

            EngineLoop.Step(0.25f);
            Assert.Equal(60, sprite.width);
            Assert.False(finished);

            EngineLoop.Step(0.3f);
            Assert.Equal(120, sprite.width);
            Assert.True(finished);
            Assert.False(tween.enabled);
            Object.Destroy(go);
        }
    }
}
