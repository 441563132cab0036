/*
 * Builds UI components by hand, sets their private references with Wire, and steps the frame loop
 * to check tweened widths and positions converted from a world camera to a UI camera.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's menus on the NGUI stand-in: tweens run with the frame loop's time, overlays follow world
    // points.
    [Collection("EngineLoop")]
    public class NguiTests
    {
        /// <summary>
        /// Only non-public instance fields are searched. A wrong name makes GetField return null
        /// and SetValue throw.
        /// </summary>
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
            // Disabled so that the tween does not advance before Play starts it.
            tween.enabled = false;
            tween.duration = 0.5f;
            sprite.width = 120;
            Wire(strike, "m_panel", panel);
            Wire(strike, "m_sprite", sprite);
            Wire(strike, "m_tweenWidth", tween);
            bool finished = false;
            EventDelegate.Add(tween.onFinished, () => finished = true);

            // Hide then Play must leave the sprite at 0 width and the panel enabled before any
            // frame runs.
            strike.Hide();
            strike.Play();
            Assert.True(panel.enabled);
            Assert.Equal(0, sprite.width);

            // 0.25 s of a 0.5 s tween is halfway, and 120 × 0.5 = 60.
            EngineLoop.Step(0.25f);
            Assert.Equal(60, sprite.width);
            Assert.False(finished);

            // 0.55 s in total passes the duration, so the width lands on 120, onFinished fires and
            // the tween switches itself off.
            EngineLoop.Step(0.3f);
            Assert.Equal(120, sprite.width);
            Assert.True(finished);
            Assert.False(tween.enabled);
            Object.Destroy(go);
        }

        [Fact]
        public void OverlayAnchorKeepsItsElementOverTheWorldPointInItsParentsSpace()
        {
            Camera world = new GameObject("world camera").AddComponent<Camera>();
            world.orthographic = true;
            world.orthographicSize = 5f;
            Camera ui = new GameObject("ui camera").AddComponent<Camera>();
            ui.orthographic = true;
            ui.orthographicSize = 1f;
            ui.transform.position = new Vector3(100f, 0f, 0f);
            GameObject root = new GameObject("ui root");
            root.transform.position = new Vector3(100f, 0f, 0f);
            GameObject point = new GameObject("point");
            point.transform.position = new Vector3(0f, 2.5f, 10f);
            GameObject element = new GameObject("element");
            element.transform.SetParent(root.transform, false);
            element.transform.localPosition = new Vector3(0f, 0f, 3f);
            OverlayAnchor anchor = element.AddComponent<OverlayAnchor>();
            Wire(anchor, "m_anchorTo", point.transform);
            Wire(anchor, "m_worldCamera", world);
            Wire(anchor, "m_2dCamera", ui);

            // The world camera (size 5) sees y -5..5, so y=2.5 is at viewport 0.75. The UI camera
            // (size 1) sees -1..1, so 0.75 maps to 0.5. The root shares the UI camera's x, so
            // local x is 0, and local z 3 is kept.
            EngineLoop.Step(0.1f);
            Assert.Equal(0f, element.transform.localPosition.x, 4);
            Assert.Equal(0.5f, element.transform.localPosition.y, 4);
            Assert.Equal(3f, element.transform.localPosition.z, 4);

            // y=-5 is the world view's bottom edge, viewport 0, which is -1 on the UI camera.
            point.transform.position = new Vector3(0f, -5f, 10f);
            EngineLoop.Step(0.1f);
            Assert.Equal(-1f, element.transform.localPosition.y, 4);
            foreach (GameObject go in new[] { world.gameObject, ui.gameObject, root, point }) Object.Destroy(go);
        }
    }
}
