/*
 * Base for trap parts: Awake finds the owning Trap and adds this component to its Components list.
 * The hooks do nothing unless a subclass overrides them.
 */
using Fentera;
using UnityEngine;

namespace Fentera.Traps
{
    public abstract class TrapComponentBase : MonoBehaviour
    {
        protected virtual void Awake()
        {
            // Subclasses that override Awake must call base.Awake, as every one shown does, or
            // they never join the trap's list.
            Trap trap = GetComponent<Trap>() ?? ObjectUtils.GetParent<Trap>(transform);

            if (trap != null)
            {
                trap.Components.Add(this);
            }
            else
            {
                Debug.LogWarning("Failed to register trap component with trap. Trap not found");
            }
        }

        public virtual void OnTrigger()
        {
        }
        
        public virtual void OnDisable()
        {
        }

        public virtual void OnCycleComplete()
        {
        }

        public virtual void OnUpdate(float a_alpha)
        {
        }
    }
}
