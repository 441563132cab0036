using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the shaders a shader effect may target and the renderers it changes.
/// </summary>
public interface IShaderEffectOwner
{
    List<Shader> TargetShaders { get; }
    /// <summary>
    /// Given as ShaderEffect.RendererInfo entries, not as bare renderers.
    /// </summary>
    List<ShaderEffect.RendererInfo> TargetRenderers { get; }
}
