/*
 * Adds the equipment-card equipped and unequipped event types to the default attach and detach
 * event types that the base meta modifier reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using Fentera;

public class EquipmentCardMetaModifier : CardMetaModifier<EquipmentCard>
{
    public override List<Type> DefaultAttachEventTypes
    {
        get
        {
            // The base getter returns a new list on each call, so appending here changes no shared
            // list.
            var list = base.DefaultAttachEventTypes;
            list.Add(typeof(SimpleEventOnEquipmentCardEquipped));
            list.Add(typeof(CardEventOnEquipmentCardEquipped));
            return list;
        }
    }

    public override List<Type> DefaultDetachEventTypes
    {
        get
        {
            var list = base.DefaultDetachEventTypes;
            list.Add(typeof(SimpleEventOnEquipmentCardUnequipped));
            list.Add(typeof(CardEventOnEquipmentCardUnequipped));
            return list;
        }
    }
}
