// Stand-in for Dynamic Bone, the hair and cloth jiggle the game attaches to its models, with the layer the
// game gives each collider. Written from the game's calls. It simulates nothing: fields keep what is set.
using System.Collections.Generic;
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public List<DynamicBoneCollider> m_Colliders = new List<DynamicBoneCollider>();
}

public class DynamicBoneCollider : MonoBehaviour
{
    public enum BoneLayer { Default, Artefact }

    public BoneLayer m_layer;
}
