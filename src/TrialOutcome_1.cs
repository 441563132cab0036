/*
 * Generic outcome base that stores a typed input and reports that type as InputType.
 */
using System;
using UnityEngine;

public abstract class TrialOutcome<T> : TrialOutcome
{
	private T m_input;

	public override Type InputType { get { return typeof(T); } }

	public T Input
	{
		get { return m_input; }
		set { m_input = value; }
	}
}
