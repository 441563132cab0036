/*
 * Base for components that Model.UpdateAccessories initialises with the model and its owner; Init
 * here does nothing.
 */
using UnityEngine;

public class ModelAttachment : MonoBehaviour
{
    public virtual void Init(Model a_model, IModelOwner a_owner)
    {
    }
}
