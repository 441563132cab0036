/*
 * Drives a boss health bar from one or more AI objects: Init gathers their Destroyable and
 * Protection components, sets the name label and snaps both fills, and Update then averages their
 * health ratios every frame. The main fill jumps straight to the health target, while a damage
 * fill trails behind it after a half-second hold, and the protection fill eases toward its own
 * target. The onDead tweens play forward when the trailing fill reaches zero and in reverse when
 * health rises back above zero.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

public class BossHealthBar : MonoBehaviour
{
	[Serializable]
	public class TweenData
	{
		public UITweener[] onDeadTweens;
	}

	[Serializable]
	public class BarData
	{
		public float healthFillMin;

		public UISprite healthBG;

		public UISprite healthFill;

		public UISprite healthFillDamage;

		public float protectionFillMin;

		public UISprite protectionFill;
	}

	[SerializeField]
	private BarData m_barData;

	[SerializeField]
	private Transition m_transition;

	[SerializeField]
	private UILabel m_label;

	[SerializeField]
	private TweenData m_tweenData;

	/// <summary>
	/// Targets hold fill amounts after Update's remap into the healthFillMin range;
	/// m_delayedHealthValue is the trailing value shown by the damage layer.
	/// </summary>
	private float m_targetHealthValue;

	private float m_delayedHealthValue;

	private float m_lastHealthValue;

	private float m_targetProtectionValue;

	private float m_lastProtectionValue;

	[SerializeField]
	private float m_speed = 1f;

	private List<Destroyable> m_destroyables = new List<Destroyable>();

	private List<Protection> m_protection = new List<Protection>();

	/// <summary>
	/// Both start at -1, so the first frame neither counts as a drop nor waits on a hold.
	/// </summary>
	private float m_oldTargetHealthValue = -1f;

	private float m_healthChangeTime = -1f;

	private float HealthValue
	{
		get
		{
			return this.m_lastHealthValue;
		}
		set
		{
			this.m_lastHealthValue = value;
			this.m_barData.healthFill.fillAmount = this.m_lastHealthValue;
		}
	}

	private float ProtectionValue
	{
		get
		{
			return this.m_lastProtectionValue;
		}
		set
		{
			this.m_lastProtectionValue = value;
			this.m_barData.protectionFill.fillAmount = this.m_lastProtectionValue;
		}
	}

	private bool DisplayProtection
	{
		get
		{
			return this.m_protection.Count > 0;
		}
	}

	private void Update()
	{
		if (this.m_destroyables.Count > 0)
		{
			this.m_targetHealthValue = 0f;
			for (int i = 0; i < this.m_destroyables.Count; i++)
			{
				this.m_targetHealthValue += this.m_destroyables[i].HealthRatio;
			}
			this.m_targetHealthValue /= (float)this.m_destroyables.Count;
			// Maps any living average into [healthFillMin, 1] so a nearly dead boss still shows a
			// sliver; with min 0.1 and average 0.5 this gives 0.1 + 0.5 * 0.9 = 0.55, while 0
			// stays 0.
			if (this.m_targetHealthValue > 0f)
			{
				this.m_targetHealthValue = this.m_barData.healthFillMin + this.m_targetHealthValue * (1f - this.m_barData.healthFillMin);
			}
			// A falling target starts a 0.5 s hold on the damage layer, but only once any earlier
			// hold has expired, so repeated hits inside the window do not extend it.
			if (this.m_oldTargetHealthValue > this.m_targetHealthValue && Time.time > this.m_healthChangeTime)
			{
				this.m_healthChangeTime = Time.time + 0.5f;
			}
			this.m_oldTargetHealthValue = this.m_targetHealthValue;
		}
		float difference = this.HealthValue - this.m_targetHealthValue;
		if (Mathf.Abs(difference) > 0.001f)
		{
			float healthValue = this.HealthValue;
			// The main fill snaps to the target without easing; going from empty back above zero
			// plays the death tweens in reverse.
			this.HealthValue = this.m_targetHealthValue;
			if (healthValue <= 0f && this.HealthValue > 0f)
			{
				this.PlayTweens(this.m_tweenData.onDeadTweens, true);
			}
		}
		difference = this.HealthValue - this.m_delayedHealthValue;
		// After the hold, the damage layer moves toward health at m_speed fill per second, so at
		// speed 1 a full bar drains in one second; reaching zero here plays the death tweens
		// forward.
		if (Mathf.Abs(difference) > 0.001f && Time.time > this.m_healthChangeTime)
		{
			float delayedHealthValue = this.m_delayedHealthValue;
			this.m_delayedHealthValue = Mathf.MoveTowards(this.m_delayedHealthValue, this.HealthValue, this.m_speed * Time.deltaTime);
			this.m_barData.healthFillDamage.fillAmount = Mathf.Clamp01(this.m_delayedHealthValue - 0.001f);
			if (delayedHealthValue > 0f && this.m_delayedHealthValue <= 0f)
			{
				this.PlayTweens(this.m_tweenData.onDeadTweens);
			}
		}
		if (this.DisplayProtection)
		{
			this.m_targetProtectionValue = 0f;
			// Protection reads zero while health is zero, so it empties with the boss; otherwise
			// it is averaged and remapped like health and eases at twice m_speed.
			if (this.m_targetHealthValue > 0f)
			{
				for (int j = 0; j < this.m_protection.Count; j++)
				{
					this.m_targetProtectionValue += this.m_protection[j].HealthRatio;
				}
				this.m_targetProtectionValue /= (float)this.m_protection.Count;
			}
			if (this.m_targetProtectionValue > 0f)
			{
				this.m_targetProtectionValue = this.m_targetProtectionValue * (1f - this.m_barData.protectionFillMin) + this.m_barData.protectionFillMin;
			}
			difference = this.ProtectionValue - this.m_targetProtectionValue;
			if (Mathf.Abs(difference) > 0.001f)
			{
				this.ProtectionValue = Mathf.MoveTowards(this.ProtectionValue, this.m_targetProtectionValue, this.m_speed * Time.deltaTime * 2f);
			}
		}
	}

	public void SetVisible(bool a_visible)
	{
		if (a_visible)
		{
			this.m_transition.SetAutoShow();
		}
		else
		{
			this.m_transition.SetAutoHide(false);
		}
	}

	public void Init(List<AI> a_bossAI, bool a_putNameOnLabel = true)
	{
		// Earlier sources are dropped first; a null or empty list then hides the bar, and AIs
		// lacking a Destroyable or Protection add nothing to that list.
		this.m_destroyables.Clear();
		this.m_protection.Clear();
		if (a_bossAI == null || a_bossAI.Count == 0)
		{
			this.SetVisible(false);
			return;
		}
		AI aI = a_bossAI[0];
		for (int i = 0; i < a_bossAI.Count; i++)
		{
			AI aI2 = a_bossAI[i];
			Destroyable destroyable = aI2.GetComponent<Destroyable>();
			if (destroyable != null)
			{
				this.m_destroyables.Add(destroyable);
			}
			Protection protection = aI2.GetComponent<Protection>();
			if (protection != null)
			{
				this.m_protection.Add(protection);
			}
		}
		// Rewinds the death tweens so a reused bar starts from its living look.
		this.ResetTweens(this.m_tweenData.onDeadTweens);
		if (this.m_label != null)
		{
			if (a_putNameOnLabel)
			{
				// The label takes only the first AI's title.
				if (aI != null)
				{
					BBParameter.SetBBFields(aI.Ref, null, null);
					UIUtils.SetLabelText(this.m_label, aI.Ref.ShowcaseTitle, aI.Ref.StringLibrary);
				}
			}
			else
			{
				this.m_label.text = string.Empty;
			}
		}
		// This first snap skips the healthFillMin remap that Update applies, and the damage layer
		// keeps its previous value, so Update animates it from there.
		this.m_targetHealthValue = 0f;
		for (int j = 0; j < this.m_destroyables.Count; j++)
		{
			this.m_targetHealthValue += this.m_destroyables[j].HealthRatio;
		}
		this.m_targetHealthValue /= (float)this.m_destroyables.Count;
		this.HealthValue = this.m_targetHealthValue;
		if (this.DisplayProtection)
		{
			this.m_targetProtectionValue = 0f;
			for (int k = 0; k < this.m_protection.Count; k++)
			{
				this.m_targetProtectionValue += this.m_protection[k].HealthRatio;
			}
			this.m_targetProtectionValue /= (float)this.m_protection.Count;
			this.ProtectionValue = this.m_targetProtectionValue;
		}
		else
		{
			this.ProtectionValue = 0f;
		}
		this.SetVisible(true);
	}

	protected void ResetTweens(UITweener[] a_tweeners)
	{
		if (a_tweeners != null)
		{
			foreach (UITweener uITweener in a_tweeners)
			{
				uITweener.ResetToBeginning();
			}
		}
	}

	protected void PlayTweens(UITweener[] a_tweeners, bool a_reverse = false)
	{
		if (a_tweeners != null)
		{
			foreach (UITweener uITweener in a_tweeners)
			{
				// Each tween is rewound before it plays in the chosen direction.
				uITweener.ResetToBeginning();
				if (a_reverse)
				{
					uITweener.PlayReverse();
				}
				else
				{
					uITweener.PlayForward();
				}
			}
		}
	}

	protected void StopTweens(UITweener[] a_tweeners)
	{
		if (a_tweeners != null)
		{
			foreach (UITweener uITweener in a_tweeners)
			{
				uITweener.enabled = false;
			}
		}
	}
}
