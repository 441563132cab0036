/*
 * Abstract base for numeric agent modifiers, holding the operation and rounding choices that
 * subclasses select from when changing a value.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;

public abstract class ModifyNumberAgentTask<T> : ModifyValueTypeAgentTask<T> where T : Component
{
	public enum Operation
	{
		Set,
		Multiply,
		Add,
		Subtract,
		Min,
		Max,
		AddRatio,
		SubtractRatio
	}

	public enum Rounding
	{
		None,
		Floor,
		Ceiling,
		Round
	}

	protected ModifyNumberAgentTask()
	{
	}
}
