/*
 * Groups the controllers that one Effect spawned on one Model. It records the earliest removal
 * time, which is the creation time plus the effect's minimum duration, and a stop reference count
 * that starts at 1 for the creating start. Effect and EffectManager ask CanRemove before calling
 * RemoveAll and detaching the instance from the model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EffectInstance
{
	public EffectInstance(Effect a_sourceEffect, Model a_model, int a_capacity)
	{
		this.m_sourceEffect = a_sourceEffect;
		this.m_model = a_model;
		this.m_instances = new List<EffectController>(a_capacity);
		this.m_time = Time.time + this.SourceEffect.MinimumDuration;
	}

	public Effect SourceEffect
	{
		get
		{
			return this.m_sourceEffect;
		}
	}

	public Model Model
	{
		get
		{
			return this.m_model;
		}
	}

	public bool IsEmpty
	{
		get
		{
			return this.m_instances.Count == 0;
		}
	}

	public bool CanRemove
	{
		get
		{
			// For example, created at time 10 with a minimum of 2 gives m_time 12. At time 11.5
			// the result is false. At 12 it is true if the effect has no stop event, or if every
			// start has been matched by a stop.
			return this.m_time - Time.time <= 0f && (!this.m_sourceEffect.HasStopEvent || this.m_referenceCount == 0);
		}
	}

	public void AddReference()
	{
		this.m_referenceCount++;
	}

	public void RemoveReference()
	{
		this.m_referenceCount--;
	}

	public void Add(EffectController a_instance)
	{
		this.m_instances.Add(a_instance);
	}

	public void Remove(EffectController a_instance)
	{
		this.m_instances.Remove(a_instance);
	}

	/// <summary>
	/// Destroys each controller outright or asks it to stop, then forgets all of them either way.
	/// </summary>
	public void RemoveAll(bool a_forceDestroy)
	{
		for (int i = this.m_instances.Count - 1; i >= 0; i--)
		{
			EffectController effectController = this.m_instances[i];
			if (effectController != null)
			{
				if (a_forceDestroy)
				{
					ObjectUtils.Destroy(effectController.gameObject);
				}
				else
				{
					EffectUtils.Stop<EffectController>(effectController);
				}
			}
		}
		this.m_instances.Clear();
	}

	private Effect m_sourceEffect;

	private Model m_model;

	private List<EffectController> m_instances;

	private float m_time;

	private int m_referenceCount = 1;
}
