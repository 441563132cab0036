/*
 * Abstract base for action tasks that change the value held by an agent component of type T.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;

public abstract class ModifyValueTypeAgentTask<T> : ActionTask<T> where T : Component
{
	protected ModifyValueTypeAgentTask()
	{
	}
}
