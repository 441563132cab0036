/*
 * Base component of a spawned effect. The outermost EffectController in a hierarchy, one whose
 * parent has no EffectController, acts as the root. The root snapshots the nested controllers
 * once, re-adds them to its active list on each enable, and registers itself with the
 * EffectManager. The manager destroys it once IsDone finds every active child finished. Init ties
 * the controller to an EffectInstance and, for partial attachment, starts a coroutine that pins
 * the rotation or the position each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectController : MonoBehaviour
{
	protected virtual void OnEnable()
	{
		if (!this.m_initRoot)
		{
			this.InitRoot();
		}
		// m_activeEffects is non-null only on roots, so only roots register with the manager.
		if (this.m_activeEffects != null)
		{
			this.m_activeEffects.AddRange(this.m_childEffects);
			if (EffectManager.Instance)
			{
				EffectManager.Instance.Add(this);
			}
		}
		if (this.m_effectInstance != null)
		{
			this.m_effectInstance.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		if (this.m_activeEffects != null && EffectManager.Instance)
		{
			EffectManager.Instance.Remove(this);
		}
	}

	protected virtual void OnDestroy()
	{
		this.RemoveFromInstance();
	}

	public void RemoveFromInstance()
	{
		if (this.m_effectInstance != null)
		{
			this.m_effectInstance.Remove(this);
		}
	}

	/// <summary>
	/// Must run after the object is placed, because the current pose is captured as the pose to
	/// hold.
	/// </summary>
	public virtual void Init(EffectInstance a_effectInstance, Effect.Attachment a_attachment, Model a_model, EffectContext? a_context)
	{
		this.m_effectInstance = a_effectInstance;
		if (this.m_effectInstance != null)
		{
			this.m_effectInstance.Add(this);
		}
		this.m_attachment = a_attachment;
		this.m_initialRotation = base.transform.rotation;
		this.m_initialPosition = base.transform.position;
		// Coroutines can't start on inactive objects; a controller spawned inactive gets no
		// pinning.
		if (base.gameObject.activeInHierarchy)
		{
			if (this.m_attachment != Effect.Attachment.PositionOnly)
			{
				if (this.m_attachment == Effect.Attachment.RotationOnly)
				{
					base.StartCoroutine(this.AttachRotationOnly());
				}
			}
			else
			{
				base.StartCoroutine(this.AttachPositionOnly());
			}
		}
	}

	public virtual void PreSimulate(float a_time, float a_dt, bool a_playing, bool a_jump)
	{
		// Lets a controller that is simulated before it was ever enabled still build its child
		// list.
		if (!this.m_initRoot)
		{
			this.OnEnable();
		}
		if (this.m_activeEffects != null)
		{
			for (int i = 0; i < this.m_activeEffects.Count; i++)
			{
				this.m_activeEffects[i].PreSimulate(a_time, a_dt, a_playing, a_jump);
			}
		}
	}

	public virtual void Simulate(float a_time, float a_dt, bool a_playing, bool a_jump)
	{
		if (this.m_activeEffects != null)
		{
			for (int i = 0; i < this.m_activeEffects.Count; i++)
			{
				this.m_activeEffects[i].Simulate(a_time, a_dt, a_playing, a_jump);
			}
		}
	}

	public EffectController.EffectChannel GetChannel()
	{
		// A root ORs its own channel with every nested controller's. For example, an Audio (1)
		// child and a Visual (2) child give 3. A nested controller reports only its own channel.
		bool isRoot = !base.transform.parent || !base.transform.parent.GetComponent<EffectController>();
		EffectController.EffectChannel effectChannel = this.Channel();
		if (isRoot)
		{
			EffectController[] componentsInChildren = base.GetComponentsInChildren<EffectController>();
			foreach (EffectController effectController in componentsInChildren)
			{
				effectChannel |= effectController.Channel();
			}
		}
		return effectChannel;
	}

	public virtual EffectController.EffectChannel Channel()
	{
		return EffectController.EffectChannel.None;
	}

	private void InitRoot()
	{
		bool isRoot = !base.transform.parent || !base.transform.parent.GetComponent<EffectController>();
		this.m_initRoot = true;
		if (isRoot)
		{
			// GetComponentsInChildren includes this component itself, hence the Remove. The list
			// is then cleared so that OnEnable refills it from the snapshot.
			this.m_activeEffects = new List<EffectController>(base.GetComponentsInChildren<EffectController>());
			this.m_activeEffects.Remove(this);
			this.m_childEffects = this.m_activeEffects.ToArray();
			this.m_activeEffects.Clear();
		}
	}

	private IEnumerator AttachPositionOnly()
	{
		for (;;)
		{
			// Follows the parent's position but keeps the spawn rotation; loops until Unity stops
			// the coroutine.
			base.transform.rotation = this.m_initialRotation;
			yield return null;
		}
	}

	private IEnumerator AttachRotationOnly()
	{
		for (;;)
		{
			// Follows the parent's rotation but keeps the spawn position.
			base.transform.position = this.m_initialPosition;
			yield return null;
		}
	}

	public virtual bool IsDone
	{
		get
		{
			if (this.m_activeEffects == null)
			{
				return true;
			}
			// Walks backwards and drops children that are missing, inactive or done. It returns
			// false at the first unfinished child, which stays listed for the next check. A
			// non-root controller is always done.
			for (int i = this.m_activeEffects.Count - 1; i >= 0; i--)
			{
				EffectController effectController = this.m_activeEffects[i];
				if (!object.ReferenceEquals(effectController, null) && effectController.gameObject.activeInHierarchy && !effectController.IsDone)
				{
					return false;
				}
				this.m_activeEffects.RemoveAt(i);
			}
			return true;
		}
	}

	private EffectInstance m_effectInstance;

	private Effect.Attachment m_attachment;

	private Quaternion m_initialRotation;

	private Vector3 m_initialPosition;

	private List<EffectController> m_activeEffects;

	private EffectController[] m_childEffects;

	private bool m_initRoot;

	[Flags]
	public enum EffectChannel
	{
		None = 0,
		Audio = 1,
		Visual = 2,
		Unassigned = 4
	}
}
