/*
 * Adds the utility-card equipped and unequipped event types to the default attach and detach event
 * types that the base meta modifier reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using Fentera;

public class UtilityCardMetaModifier : CardMetaModifier<UtilityCard>
{
    public override List<Type> DefaultAttachEventTypes
    {
        get
        {
            // The base getter returns a new list on each call, so appending here changes no shared
            // list.
            var list = base.DefaultAttachEventTypes;
            list.Add(typeof(SimpleEventOnUtilityCardEquipped));
            list.Add(typeof(CardEventOnUtilityCardEquipped));
            return list;
        }
    }

    public override List<Type> DefaultDetachEventTypes
    {
        get
        {
            var list = base.DefaultDetachEventTypes;
            list.Add(typeof(SimpleEventOnUtilityCardUnequipped));
            list.Add(typeof(CardEventOnUtilityCardUnequipped));
            return list;
        }
    }
}
