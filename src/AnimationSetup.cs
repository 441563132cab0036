/*
 * Limits every animation state on this object to a set of mixing transforms. The set starts with
 * every transform under the root, and callers can add or remove transforms later. m_transforms
 * records what was added, so removal only undoes transforms that came through AddTransforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationSetup : MonoBehaviour
{
    [SerializeField]
    private Transform m_root;

    private List<Transform> m_transforms = new List<Transform>();
    /// <summary>
    /// Scratch list that RemoveTransforms reuses to hold the transforms it found and removed; it is
    /// cleared at the end of each call.
    /// </summary>
    private List<Transform> m_workingTransforms = new List<Transform>();

    // Use this for initialization
    void Start()
    {
        Transform[] transforms = m_root.GetComponentsInChildren<Transform>();
        AddTransforms(transforms);        
    }

    public void AddTransforms(Transform[] a_transforms)
    {        
        // Every transform passed in is added as a mixing transform to each state of the Animation
        // component.
        foreach (AnimationState state in GetComponent<Animation>())
        {
            for (int i = 0; i < a_transforms.Length; i++)
            {
                state.AddMixingTransform(a_transforms[i]);
            }
        }        
        m_transforms.AddRange(a_transforms);
    }

    public void RemoveTransforms(Transform[] a_transforms)
    {
        for (int i = 0; i < a_transforms.Length; i++)
        {
            Transform transform = a_transforms[i];
            int index = m_transforms.IndexOf(transform);
            // Transforms that were never added are skipped, so they are not passed to
            // RemoveMixingTransform.
            if (index != -1)
            {
                m_workingTransforms.Add(transform);
                m_transforms.RemoveAt(index);
            }
        }

        foreach (AnimationState state in GetComponent<Animation>())
        {
            for (int i = 0; i < m_workingTransforms.Count; i++)
            {
                state.RemoveMixingTransform(m_workingTransforms[i]);
            }
        }
        m_workingTransforms.Clear();
    }
}
