/*
 * Adds the modifier-card equipped and unequipped event types to the default attach and detach
 * event types that the base meta modifier reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using Fentera;

public class ModifierCardMetaModifier : CardMetaModifier<ModifierCard>
{
    public override List<Type> DefaultAttachEventTypes
    {
        get
        {
            // The base getter returns a new list on each call, so appending here changes no shared
            // list.
            var list = base.DefaultAttachEventTypes;
            list.Add(typeof(SimpleEventOnModifierCardEquipped));
            list.Add(typeof(CardEventOnModifierCardEquipped));
            return list;
        }
    }

    public override List<Type> DefaultDetachEventTypes
    {
        get
        {
            var list = base.DefaultDetachEventTypes;
            list.Add(typeof(SimpleEventOnModifierCardUnequipped));
            list.Add(typeof(CardEventOnModifierCardUnequipped));
            return list;
        }
    }
}
