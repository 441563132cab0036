/*
 * Applies the combat effects under it to its controller's targetable once a level is in play, and
 * reverts them through Remove. Owner links it to its card. The effect-container members report it
 * as an unblockable, uninterceptable source with no category or stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Modifier : MonoBehaviour, ICombatEffectContainer
{
    [Serializable]
    public class Data<T> where T : Card, IModifierOwner
    {
        public ModifierRef Prefab;
        public T Card;

        /// <summary>
        /// Null when no prefab reference is set; otherwise the reference loads the prefab from an
        /// asset bundle.
        /// </summary>
        public Modifier Load()
        {
            if (Prefab == null)
            {
                return null;
            }

            return Prefab.ResolveModifierPrefab();
        }
    }

    [SerializeField]
    private Transform m_effects;

    [SerializeField]
    private EffectSet m_effectSet;

    private ModifierRef m_ref;
    private IModifierOwner m_owner;
    private Controller m_controller;

    /// <summary>
    /// Kept from CombatEffect.Apply in Start and handed back to Revert in Remove.
    /// </summary>
    private int m_effectMask;

    private CombatEffect[] m_cachedCombatEffects;

    public ModifierRef Ref
    {
        get
        {
            return m_ref;
        }
    }

    protected Controller Controller
    {
        get
        {
            return m_controller;
        }
    }

    protected Targetable Targetable
    {
        get
        {
            return m_controller.GetComponent<Targetable>();
        }
    }

    public IModifierOwner Owner
    {
        get
        {
            return m_owner;
        }
        set
        {
            m_owner = value;
            // Setting the owner also copies its modifier reference, so Ref stays null until Owner
            // is set.
            m_ref = m_owner.Modifier;
        }
    }

    /// <summary>
    /// Polls every frame until the play state is active; only then are the controller found and the
    /// effects applied, so Controller and the mask are unset before that.
    /// </summary>
    private IEnumerator Start()
    {
        while (!(Game.Instance.ActiveGameState is GameState_Level_Play))
        {
            yield return null;
        }

        m_controller = transform.parent.GetParent<Controller>();

        if (m_effectSet != null)
        {
            m_effectSet.Init();
        }

        m_effectMask = CombatEffect.Apply(this, new CombatTarget(this.Targetable), transform);
    }

    public void Remove()
    {
        CombatEffect.Revert(this, new CombatTarget(this.Targetable), m_effectMask);
    }

    #region ICombatEffectContainer implementation

    public Targetable Source
    {
        get
        {
            return this.Targetable;
        }
    }

    public Model Model
    {
        get
        {
            return this.Controller.Model;
        }
    }

    public EffectSet EffectSet
    {
        get
        {
            // Falls back to the controller's effect set when none is assigned on this object.
            return m_effectSet != null ? m_effectSet : this.Controller.EffectSet;
        }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get
        {
            return null;
        }
    }

    public CombatCategory Category
    {
        get
        {
            return CombatCategory.None;
        }
    }

    public CombatStage Stage
    {
        get
        {
            return CombatStage.Undefined;
        }
    }

    public bool IsBlockable
    {
        get
        {
            return false;
        }
    }

    public bool IsInterceptable
    {
        get
        {
            return false;
        }
    }

    public bool IgnoreBlock
    {
        get
        {
            return false;
        }
    }

    public CombatEffect[] CombatEffects
    {
        get
        {
            if(m_cachedCombatEffects == null)
            {
                // Built once from the children of m_effects, or of this transform when m_effects
                // is unset; later changes to the children are not picked up.
                m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    #endregion
}
