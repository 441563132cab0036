using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's components on the engine's frame loop: Awake before the first frame, Update each frame,
    // Invoke after its delay, Instantiate copying a tree with its references pointed into the copy.
    [Collection("EngineLoop")]
    public class EngineCoreTests
    {
        [Fact]
        public void ToggleAfterTimeSwitchesOverOnceItsTimeHasRun()
        {
            GameObject go = new GameObject("toggle");
            go.SetActive(false);
            ToggleAfterTime toggle = go.AddComponent<ToggleAfterTime>();
            JsonUtility.FromJsonOverwrite("{\"m_timeToChange\": 0.5}", toggle);
            go.SetActive(true);

            EngineLoop.Step(0.2f);
            EngineLoop.Step(0.2f);
            Assert.True(toggle.enabled);
            EngineLoop.Step(0.2f);
            Assert.False(toggle.enabled);
        }

        [Fact]
        public void InstantiatedDebugSetActiveInvokesOnItsOwnChildren()
        {
            GameObject prefab = new GameObject("prefab");
            prefab.SetActive(false);
            GameObject child = new GameObject("child");
            child.transform.SetParent(prefab.transform);
            DebugSetActive setter = prefab.AddComponent<DebugSetActive>();
            setter.targets = new[] { child.transform };
            setter.isActive = false;
            setter.delay = 0.5f;

            GameObject copy = Object.Instantiate(prefab);
            copy.SetActive(true);
            Transform copyChild = copy.transform.Find("child");
            Assert.NotSame(child.transform, copyChild);

            EngineLoop.Step(0.3f);
            Assert.True(copyChild.gameObject.activeSelf);
            EngineLoop.Step(0.3f);
            Assert.False(copyChild.gameObject.activeSelf);
            Assert.True(child.activeSelf);

            Object.Destroy(copy);
            Assert.True(copy != null);
            EngineLoop.Step(0.1f);
            Assert.True(copy == null);
            Assert.True(copyChild == null);
        }
    }
}
