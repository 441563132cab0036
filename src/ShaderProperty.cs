/*
 * Base for effects that act on a model's materials: Play and Stop do nothing and IsActive is false
 * unless overridden. GetTargetMats gathers the materials of the named renderer groups.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaderProperty : MonoBehaviour
{
    public virtual bool IsActive { get { return false; } }

    public virtual void Play(Model a_model)
    {

    }

    /// <summary>
    /// Renderers are collected group by group in array order. A renderer found in several groups
    /// adds its materials more than once, and an empty array yields an empty list.
    /// </summary>
    public static List<Material> GetTargetMats(Model a_model, string[] a_multiNodes)
    {
        List<Renderer> renderers = new List<Renderer>();
        for (int i = 0; i < a_multiNodes.Length; i++)
        {
            renderers.AddRange(a_model.FindRendererGroupRenderers(a_multiNodes[i]));
        }

        List<Material> mats = new List<Material>();
        foreach (Renderer r in renderers)
        {
            mats.AddRange(r.materials);
        }

        return mats;
    }

    public virtual void Stop()
    {

    }
}
