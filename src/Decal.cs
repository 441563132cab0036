using UnityEngine;

/// <summary>
/// Base decal: never visible, and Simulate does nothing; subclasses override both.
/// </summary>
public class Decal : MonoBehaviour
{
    public virtual bool IsVisible
    {
        get { return false; }
    }

    // The material the decal is drawn with: its renderer's own copy
    public Material Material
    {
        get { Renderer decalRenderer = GetComponent<Renderer>(); return decalRenderer != null ? decalRenderer.material : null; }
    }

    public virtual void Simulate(float a_time)
    {
    }
}
