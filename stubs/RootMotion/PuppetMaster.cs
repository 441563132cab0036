// Stand-in for RootMotion's PuppetMaster (RootMotion.Dynamics), the physics ragdoll that the game blends its
// dying characters into. Written from the game's calls. It simulates nothing: its muscles are those set on it,
// its weights keep what is set, and it maps the ragdoll onto the character fully while active and not at
// all otherwise.
using UnityEngine;

namespace RootMotion.Dynamics
{
    public class Muscle
    {
        public Rigidbody rigidbody;
        public Transform transform;

        // Takes the animated pose as the muscle's target: no physics to hand it to.
        public void Read() { }
    }

    public class PuppetMaster : MonoBehaviour
    {
        public enum Mode { Active, Disabled }

        public Mode mode;
        public Muscle[] muscles = new Muscle[0];
        public float pinWeight = 1f;
        public float muscleWeight = 1f;
        public float mappingWeight = 1f;

        // Set up when the component starts.
        public bool initiated { get; private set; }

        public float mappingBlend { get { return mode == Mode.Active ? 1f : 0f; } }

        private void Start() { initiated = true; }

        // Reads the character's and the ragdoll's hierarchies again: nothing is held from them here.
        public void UpdateHierarchies() { }
    }
}
