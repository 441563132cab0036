using UnityEngine;
using Xunit;

// The engine is one per process (its objects, scenes, time and frame loop are static): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The game's components on the engine's frame loop: Awake when they come alive, Start before the first Update,
    // coroutines resumed frame by frame.
    public class EngineCoreTests
    {
        // Awake finds no image effects (no graphics device) and switches the fade off; the fade's coroutine switches
        // it on and runs frame by frame; Update switches it off once it has faded out. Start comes before the first
        // Update: the light cookie starts on its first frame and Update steps it on at its rate.
        [Fact]
        public void CameraFadeRunsItsCoroutineOnTheFrameLoop()
        {
            GameObject go = new GameObject("camera");
            Fentera.PostProcess.CameraFade fade = go.AddComponent<Fentera.PostProcess.CameraFade>();
            Assert.NotNull(go.GetComponent<Camera>());
            Assert.False(fade.enabled);

            EngineLoop.Step(0.2f);
            fade.FadeToColor(Color.black, 0.5f);
            Assert.True(fade.IsFading && fade.enabled);
            // The fade is 0.5 s. After two 0.2 s steps 0.4 s have passed and it is still fading;
            // after the third, 0.6 s, it is done.
            EngineLoop.Step(0.2f);
            EngineLoop.Step(0.2f);
            Assert.True(fade.IsFading);
            EngineLoop.Step(0.2f);
            Assert.False(fade.IsFading);
            // After a fade to colour the component stays enabled.
            Assert.True(fade.enabled);

            // Over 0.3 s it is still on after 0.2 s and switched off after 0.4 s.
            fade.FadeOut(0.3f);
            EngineLoop.Step(0.2f);
            Assert.True(fade.enabled);
            EngineLoop.Step(0.2f);
            Assert.False(fade.IsFading || fade.enabled);

            GameObject lamp = new GameObject("lamp");
            // The lamp is kept inactive so that the cookies and rate are in place before Awake and
            // Start run on SetActive(true).
            lamp.SetActive(false);
            AnimatedLightCookie cookie = lamp.AddComponent<AnimatedLightCookie>();
            Texture2D first = new Texture2D(4, 4), second = new Texture2D(4, 4);
            typeof(AnimatedLightCookie).GetField("m_cookies", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(cookie, new[] { first, second });
            // FromJsonOverwrite sets only the named serialized field and leaves the cookies as
            // they are.
            JsonUtility.FromJsonOverwrite("{\"m_fps\": 5}", cookie);
            lamp.SetActive(true);
            Light light = lamp.GetComponent<Light>();
            Assert.Null(light.cookie);
            EngineLoop.Step(0.1f);
            Assert.Same(first, light.cookie);
            // At 5 fps each cookie lasts 0.2 s. After 0.1 + 0.15 = 0.25 s the second one is
            // showing.
            EngineLoop.Step(0.15f);
            Assert.Same(second, light.cookie);
        }
    }
}
