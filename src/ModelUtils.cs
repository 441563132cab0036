using UnityEngine;

/// <summary>
/// Finds the model that an object belongs to.
/// </summary>
public static class ModelUtils
{
    /// <summary>
    /// The Model at or above a component, else the model of the model owner (controller, prop) at or above it.
    /// </summary>
    public static Model GetModel<T>(this T a_component) where T : Component
    {
        Transform transform = a_component.transform;

        // A Model at or above the component takes precedence. The owner lookup runs only when none
        // is found, and may give null.
        Model model = ObjectUtils.GetParent<Model>(transform);
        if (model != null)
            return model;

        IModelOwner owner = ObjectUtils.GetParent<IModelOwner>(transform);
        return (owner != null) ? owner.Model : null;
    }
}
