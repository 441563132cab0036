/*
 * Fires a named effect when the action begins and another when it completes, on the actor's model
 * and on the models of one chosen equipment slot. For a PlayerController with a slot selected and
 * equipped, that equipment's effect set plays the plain effect on the actor's model and an
 * "eq_"-prefixed copy on each of the equipment's models. Otherwise the controller's own effect set
 * plays the plain effect on the actor's model only.
 */
using UnityEngine;
using Fentera;

public class ActionEffects : Action
{
    [SerializeField] private string m_startEffect = null;
    [SerializeField] private string m_stopEffect = null;
    [SerializeField] private CombatEffectEffect.Equipment m_equipment = CombatEffectEffect.Equipment.None;

    private Controller m_controller = null;

    protected string StartEffect { get { return m_startEffect; } }
    protected string StopEffect { get { return m_stopEffect; } }
    protected Controller Controller { get { return m_controller; } }

    protected override void Start()
    {
        base.Start();
        m_controller = Actor.GetComponent<Controller>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        var startEffect = StartEffect;
        if (!string.IsNullOrEmpty(startEffect))
        {
            var set = GetEffectSet(m_equipment);
            set.Trigger(startEffect, m_controller.Model);
            var models = GetEquipmentModels(m_equipment);
            if(models != null)
            {
                for(int i = 0; i < models.Count; ++i)
                {
                    // Each equipment model gets the prefixed name, so with a start effect "hit"
                    // each model plays "eq_hit".
                    set.Trigger("eq_" + startEffect, models[i]);
                }
            }
        }

        return true;
    }

    public override void Complete()
    {
        var stopEffect = StopEffect;
        if (!string.IsNullOrEmpty(stopEffect))
        {
            var set = GetEffectSet(m_equipment);
            set.Trigger(stopEffect, m_controller.Model);
            var models = GetEquipmentModels(m_equipment);
            if (models != null)
            {
                for (int i = 0; i < models.Count; ++i)
                {
                    set.Trigger("eq_" + stopEffect, models[i]);
                }
            }
        }

        base.Complete();
    }

    /// <summary>
    /// Slot lookup is shared in form with GetEquipmentModels, so both pick the same equipment for
    /// the same setting.
    /// </summary>
    private EffectSet GetEffectSet(CombatEffectEffect.Equipment a_equipment)
    {
        var playerController = m_controller as PlayerController;
        if (playerController != null && a_equipment != CombatEffectEffect.Equipment.None)
        {
            Equipment equipment = null;
            switch (a_equipment)
            {
                case CombatEffectEffect.Equipment.Weapon: equipment = playerController.Inventory.Weapon; break;
                case CombatEffectEffect.Equipment.Shield: equipment = playerController.Inventory.Shield; break;
                case CombatEffectEffect.Equipment.Armour: equipment = playerController.Inventory.Armour; break;
                case CombatEffectEffect.Equipment.Artifact: equipment = playerController.Inventory.Artifact; break;
            }
            if (equipment != null)
            {
                return equipment.EffectSet;
            }
        }

        // Reached for non-player controllers, for the None slot, for an empty slot and for slots
        // outside the four cases.
        return m_controller.EffectSet;
    }

    private System.Collections.Generic.List<Model> GetEquipmentModels(CombatEffectEffect.Equipment a_equipment)
    {
        var playerController = m_controller as PlayerController;
        if (playerController != null && a_equipment != CombatEffectEffect.Equipment.None)
        {
            Equipment equipment = null;
            switch (a_equipment)
            {
                case CombatEffectEffect.Equipment.Weapon: equipment = playerController.Inventory.Weapon; break;
                case CombatEffectEffect.Equipment.Shield: equipment = playerController.Inventory.Shield; break;
                case CombatEffectEffect.Equipment.Armour: equipment = playerController.Inventory.Armour; break;
                case CombatEffectEffect.Equipment.Artifact: equipment = playerController.Inventory.Artifact; break;
            }
            if (equipment != null)
            {
                return equipment.AllModels;
            }
        }

        // Null tells the callers to skip the per-model effects, which happens whenever
        // GetEffectSet fell back to the controller.
        return null;
    }
}
