using System;
using UnityEngine;

// A colour property of a material and the gradient it runs through while the renderer's colours animate.
[Serializable]
public class MaterialColorAnimation
{
    /// <summary>
    /// Name of a colour property on the material's shader, such as _TintColor.
    /// </summary>
    public string PropertyName;
    public Gradient Gradient;
}
