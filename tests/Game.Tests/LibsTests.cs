/*
 * Drives game components that wrap outside libraries (a tween library, InControl input and
 * Steamworks leaderboards) by stepping the shared EngineLoop by fixed amounts and checking the
 * values each step leaves behind. Private serialized fields are read and written through
 * reflection, so the tests can set inspector values and inspect internal state. Each test builds
 * its own GameObject and destroys it at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Fentera.Particles.Forces;
using InControl;
using Steamworks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The outside libraries the game calls (GoKit, InControl, Steamworks) through the game's own code.
    [Collection("EngineLoop")]
    public class LibsTests
    {
        /// <summary>
        /// Looks only at private or protected instance fields of the runtime type. It returns null
        /// for a public field or a wrong name, and Wire then throws.
        /// </summary>
        static FieldInfo Field(object a_target, string a_field)
        {
            return a_target.GetType().GetField(a_field, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        static void Wire(object a_target, string a_field, object a_value) { Field(a_target, a_field).SetValue(a_target, a_value); }

        [Fact]
        public void DealSequenceTweensTheNamedOrbitPropertyWithItsEase()
        {
            GameObject go = new GameObject("orbit");
            CardParticleOrbitForce force = go.AddComponent<CardParticleOrbitForce>();

            // Tweens Radius from 2 to 10 over 1 second, so the first value is set at once. With
            // QuadIn after 0.5 seconds, 2 + 8 * 0.5² gives 4.
            CardParticleOrbitForce.TweenProperty(force, CardParticleOrbitForce.DealSequenceProperties.Radius, 2f, 10f, 1f, GoEaseType.QuadIn);
            Assert.Equal(2f, force.Radius);

            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.25f);
            Assert.Equal(4f, force.Radius, 3);

            // These steps add up to 1.05 seconds, past the duration, so Radius ends at the target
            // of 10.
            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.3f);
            Assert.Equal(10f, force.Radius, 3);
            Object.Destroy(go);
        }

        [Fact]
        public void WidgetFlashesBackAndForthUntilDisabled()
        {
            GameObject go = new GameObject("flash");
            // Unity does not wake components on an inactive object, so the wired fields are in
            // place before the flash first runs.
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
            // After half of the 1-second duration the alpha is halfway from 0 to 1.
            Assert.Equal(0.5f, widget.alpha, 3);
            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.25f);
            EngineLoop.Step(0.25f);
            // At 1.25 seconds the flash has reached 1 and turned back for a quarter second: 1 -
            // 0.25 gives 0.75.
            Assert.Equal(0.75f, widget.alpha, 3);

            flash.enabled = false;
            // With the component disabled, stepping no longer changes the alpha.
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
            // One frame without a controller is enough to clear m_show.
            Assert.False((bool)Field(screenSafe, "m_show").GetValue(screenSafe));
            Object.Destroy(go);
        }

        [Fact]
        public void MenuActionsKeepTheirBindingsAndReadNothingWithoutADevice()
        {
            UIActionSet actions = UIActionSet.CreateWithDefaultBindings();
            // Order matters, because Assert.Equal compares the sequences element by element.
            Assert.Equal(new BindingSource[] { new MouseBindingSource(Mouse.LeftButton), new KeyBindingSource(Key.Return), new DeviceBindingSource(InputControlType.Action1), new KeyBindingSource(Key.Space) },
                actions.Select.Bindings);
            Assert.False(actions.Select.IsPressed);
            Assert.Equal(Vector2.zero, (Vector2)actions.Navigate);

            actions.Select.FindAndRemoveBinding(new KeyBindingSource(Key.Space));
            UIActionSet restored = UIActionSet.CreateWithDefaultBindings();
            // The saved data, which lacks the Space binding, replaces the defaults on the fresh
            // set.
            restored.Load(actions.Save());
            Assert.Equal(actions.Select.Bindings, restored.Select.Bindings);
            Assert.Equal(actions.Pause.Bindings, restored.Pause.Bindings);
        }

        [Fact]
        public void SteamLeaderboardIsFoundAndTheScoreUploadedOnTheFramesAfterTheReport()
        {
            GameObject go = new GameObject("leaderboards");
            LeaderboardManager_Steam leaderboards = go.AddComponent<LeaderboardManager_Steam>();
            Wire(leaderboards, "m_mappings", new List<LeaderboardMapping> { new LeaderboardMapping { type = LeaderboardType.Endless, platformId = "endless_board" } });
            EngineLoop.Step(0.1f);
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // Steam results are written to the console, so output is captured. The finally block
            // restores the console even if an assertion fails.
            Console.SetOut(log);
            try
            {
                leaderboards.ReportScore(LeaderboardType.Endless, 120);
                Assert.Equal("endless_board", Field(leaderboards, "m_currentLeaderboardId").GetValue(leaderboards));
                // The search for the board has only started, so the handle is still the default.
                Assert.Equal(default(SteamLeaderboard_t), Field(leaderboards, "m_currentLeaderboard").GetValue(leaderboards));

                EngineLoop.Step(0.1f);
                Assert.NotEqual(default(SteamLeaderboard_t), Field(leaderboards, "m_currentLeaderboard").GetValue(leaderboards));
                // The upload happens on the frame after the board is found, and its result appears
                // in the captured log.
                EngineLoop.Step(0.1f);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("New leaderboard ranking is: 1", log.ToString());
            Object.Destroy(go);
        }
    }
}
