/*
 * Spice version of the activation-owner lookup. The owner is wrapped in a SpiceLink only when it
 * is a Spice; any other owner, or null, gives null.
 */
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

using ParadoxNotion.Internal.Scripts.Encounters.ActionTasks;

[Category("Card")]
[Name("Get Activation Owner (Spice)")]
public class GetSpiceCardActivationOwnerTask : GetCardActivationOwnerTask<SpiceLink>
{
    protected override SpiceLink GetCardActivationOwner(ICardProcessorOwner a_cardProcessorOwner)
    {
        Spice spice = a_cardProcessorOwner as Spice;
        if (spice != null)
        {
            return new SpiceLink(spice);
        }
        return null;
    }
}
