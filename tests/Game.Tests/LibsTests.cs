using System.Reflection;
using Fentera.Particles.Forces;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The outside libraries the game calls (GoKit, InControl, Steamworks) through the game's own code.
    [Collection("EngineLoop")]
    public class LibsTests
    {
        static void Wire(object a_target, string a_field, object a_value)
        {
            a_target.GetType().GetField(a_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(a_target, a_value);
        }

        [Fact]
        public void DealSequenceTweensTheNamedOrbitPropertyWithItsEase()
        {
            GameObject go = new GameObject("orbit");
            CardParticleOrbitForce force = go.AddComponent<CardParticleOrbitForce>();

            CardParticleOrbitForce.TweenProperty(force, CardParticleOrbitForce.DealSequenceProperties.Radius, 2f, 10f, 1f, GoEaseType.QuadIn);
            Assert.Equal(2f, force.Radius);

            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.25f);
            Assert.Equal(4f, force.Radius, 3);

            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.3f);
            Assert.Equal(10f, force.Radius, 3);
            Object.Destroy(go);
        }

        [Fact]
        public void WidgetFlashesBackAndForthUntilDisabled()
        {
            GameObject go = new GameObject("flash");
            go.SetActive(false);
            UIWidget widget = go.AddComponent<UIWidget>();
            WidgetFlash flash = go.AddComponent<WidgetFlash>();
            Wire(flash, "m_duration", 1f);
            Wire(flash, "m_from", 0f);
            Wire(flash, "m_to", 1f);
            go.SetActive(true);
            Assert.Equal(0f, widget.alpha);

            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.25f);
            Assert.Equal(0.5f, widget.alpha, 3);
            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.25f);
            Assert.Equal(0.75f, widget.alpha, 3);

            flash.enabled = false;
            EngineLoop.Step(0.25f);
            Assert.Equal(0.75f, widget.alpha, 3);
            Object.Destroy(go);
        }

        [Fact]
        public void TitleSafeFrameHidesWithNoControllerAttached()
        {
            GameObject go = new GameObject("screen safe");
            ScreenSafe screenSafe = go.AddComponent<ScreenSafe>();
            Wire(screenSafe, "m_show", true);

            EngineLoop.Step(0.1f);
            Assert.False((bool)screenSafe.GetType().GetField("m_show", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screenSafe));
            Object.Destroy(go);
        }
    }
}
