/*
 * Builds small scenes of the game's components by hand and sets their private fields through
 * reflection, often while the object is still inactive. It then activates the object and advances
 * the frame loop with EngineLoop.Step before checking results. Each test destroys the game objects
 * it made, so later tests in the shared collection start without them.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's components on the engine's rendering, navigation, animation and audio: a decal fades its own
    // copy of a material, an object is placed on the walkable top of a collider, an animator keeps the bools it
    // is given, and a sound group saves and restores how far its sources have played.
    [Collection("EngineLoop")]
    public class EngineRestTests
    {
        /// <summary>
        /// The field is looked up on the runtime type, public or not. A misspelt name makes
        /// GetField return null, and the SetValue call then throws, failing the test.
        /// </summary>
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        [Fact]
        public void DecalColorizeFadesItsOwnMaterialAndLeavesTheSharedOne()
        {
            Material shared = new Material(Shader.Find("Unlit/Color")) { name = "decal", color = Color.red };
            GameObject go = new GameObject("decal");
            // Kept inactive so that m_renderer is assigned before the component is enabled.
            go.SetActive(false);
            MeshRenderer renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = shared;
            DecalColorize decal = go.AddComponent<DecalColorize>();
            Set(decal, "m_renderer", renderer);
            go.SetActive(true);

            Assert.True(decal.IsVisible);
            // Fourteen steps of 0.25 s advance 3.5 s, by which point the decal is expected to have
            // fully faded.
            for (int i = 0; i < 14; i++) { EngineLoop.Step(0.25f); }

            Assert.False(decal.IsVisible);
            Assert.Equal(0f, renderer.material.color.a);
            // Reading renderer.material gives the renderer its own copy, named with " (Instance)",
            // while the shared material keeps its red.
            Assert.Equal("decal (Instance)", renderer.material.name);
            Assert.Equal(Color.red, shared.color);
            Object.Destroy(go);
        }

        [Fact]
        public void PlaceOnNavMeshLandsOnTheTopOfTheGroundWithinItsDistance()
        {
            GameObject ground = new GameObject("ground");
            // The box is centred at x=100 and is 1 high, so its top is at y=0.5 and it spans x
            // 95..105 and z -5..5.
            ground.transform.position = new Vector3(100f, 0f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);

            GameObject near = new GameObject("near");
            near.transform.position = new Vector3(101f, 1.2f, 2f);
            near.AddComponent<PlaceOnNavMesh>();
            GameObject far = new GameObject("far");
            far.transform.position = new Vector3(101f, 3f, 2f);
            far.AddComponent<PlaceOnNavMesh>();
            GameObject off = new GameObject("off");
            off.transform.position = new Vector3(120f, 0.5f, 0f);
            off.AddComponent<PlaceOnNavMesh>();
            // Near starts 0.7 above the top and snaps to y=0.5. Far starts 2.5 above and stays, so
            // the reach lies between those two. Off, at x=120, is outside the box and stays.
            EngineLoop.Step(0.1f);

            Assert.Equal(new Vector3(101f, 0.5f, 2f), near.transform.position);
            Assert.Equal(new Vector3(101f, 3f, 2f), far.transform.position);
            Assert.Equal(new Vector3(120f, 0.5f, 0f), off.transform.position);

            // With the ground inactive, a freshly added placer finds nothing to land on.
            ground.SetActive(false);
            near.transform.position = new Vector3(101f, 1.2f, 2f);
            near.AddComponent<PlaceOnNavMesh>();
            EngineLoop.Step(0.1f);
            Assert.Equal(new Vector3(101f, 1.2f, 2f), near.transform.position);
            Object.Destroy(ground); Object.Destroy(near); Object.Destroy(far); Object.Destroy(off);
        }

        [Fact]
        public void AnimatorBoolSetsItsVariablesOnTheAnimator()
        {
            GameObject go = new GameObject("animated");
            go.SetActive(false);
            Animator animator = go.AddComponent<Animator>();
            // "locked" is first set true directly, so the check shows the component overwriting it
            // with false.
            Set(go.AddComponent<AnimatorBool>(), "m_variables", new[]
            {
                new AnimatorBool.StringBool { variable = "open", value = true },
                new AnimatorBool.StringBool { variable = "locked", value = false },
            });
            animator.SetBool("locked", true);
            go.SetActive(true);
            EngineLoop.Step(0.1f);

            Assert.True(animator.GetBool("open"));
            Assert.True(animator.GetBool(Animator.StringToHash("open")));
            Assert.False(animator.GetBool("locked"));
            Object.Destroy(go);
        }

        [Fact]
        public void SoundGroupStateKeepsHowFarEachSourceHasPlayed()
        {
            AudioClip clip = new AudioClip { name = "theme", length = 10f };
            AudioSource playing = new GameObject("a").AddComponent<AudioSource>();
            AudioSource idle = new GameObject("b").AddComponent<AudioSource>();
            playing.clip = clip;
            idle.clip = clip;
            GameObject go = new GameObject("group");
            go.SetActive(false);
            SoundGroup group = go.AddComponent<SoundGroup>();
            Set(group, "m_instances", new[] { playing, idle });
            go.SetActive(true);

            playing.Play();
            // Four steps of 0.5 s make 2 s played, which the state records for the first source;
            // the idle one stays at 0.
            for (int i = 0; i < 4; i++) { EngineLoop.Step(0.5f); }
            SoundGroup.SoundGroupState state = group.State;
            Assert.Equal(2f, state.timeSamples[0], 3);
            Assert.Equal(0f, state.timeSamples[1]);
            Assert.True(playing.isPlaying);

            playing.Stop();
            Assert.Equal(0f, playing.time);
            // Assigning the saved state back moves the stopped source to 2 s.
            group.State = state;
            Assert.Equal(2f, playing.time, 3);
            playing.Play();
            // Another 10 s from 2 s runs past the end of the 10 s clip, so the source stops by
            // itself.
            for (int i = 0; i < 20; i++) { EngineLoop.Step(0.5f); }
            Assert.False(playing.isPlaying);
            Object.Destroy(go); Object.Destroy(playing.gameObject); Object.Destroy(idle.gameObject);
        }
    }
}
