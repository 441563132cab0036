/*
 * Declares a class with no members in the encounter action-task namespace.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace ParadoxNotion.Internal.Scripts.Encounters.ActionTasks
{
    public class GetSpiceCardProcessorTask
    {
    }
}
