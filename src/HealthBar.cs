/*
 * Drives a unit's health bar widget. Init binds it to a Destroyable, sizes the bar from the unit's
 * AI override, and sets the portrait and name. Update then eases the displayed fill toward the
 * Destroyable's health ratio each frame. The displayed value moves the health and damage slices
 * through the HealthValue setter, and reaching or leaving zero plays the death tweens for
 * non-companions. Companion bars use the revive, ready and idle tween sets and a portrait cooldown
 * fill, which callers drive through the public companion methods.
 */
using System;
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	[SerializeField]
	private HealthBar.BarData m_barData;

	[SerializeField]
	private UISprite m_portraitIconBG;

	[SerializeField]
	private string m_portraitBGName;

	[SerializeField]
	private string m_portraitBGNameCompanion;

	[SerializeField]
	private UITexture m_portraitIconCooldownFill;

	[SerializeField]
	private UITexture m_portraitIcon;

	[SerializeField]
	private Texture m_portraitIconDefaultTexture;

	[SerializeField]
	private Vector2 m_portraitIconFillBounds = new Vector2(0.1f, 0.9f);

	[SerializeField]
	private Transition m_transition;

	[SerializeField]
	private UILabel m_label;

	[SerializeField]
	private float m_speed = 1f;

	[SerializeField]
	private HealthBar.TweenData m_tweenData;

	[SerializeField]
	private Transform m_chargedPings;

	private Destroyable m_destroyable;

	private float m_targetHealthValue;

	private float m_lastHealthValue;

	private float m_healthSize;

	private bool m_isCompanion;

	public bool IsCompanion
	{
		set
		{
			this.m_isCompanion = value;
			if (this.m_portraitIconBG != null)
			{
				this.m_portraitIconBG.spriteName = ((!this.m_isCompanion) ? this.m_portraitBGName : this.m_portraitBGNameCompanion);
			}
		}
	}

	/// <summary>
	/// Holds the displayed fill in the 0..1 range. Setting it slides both slices left by the
	/// missing fraction of the full bar size. With m_healthSize 120 and a value of 0.75, the health
	/// slice sits at x = -30 and the damage slice one unit further left at -31.
	/// </summary>
	private float HealthValue
	{
		get
		{
			return this.m_lastHealthValue;
		}
		set
		{
			this.m_lastHealthValue = value;
			this.m_barData.healthSlice.transform.localPosition = new Vector3((1f - this.m_lastHealthValue) * -this.m_healthSize, 0f, 0f);
			this.m_barData.healthSliceDamage.transform.localPosition = new Vector3((1f - this.m_lastHealthValue) * -this.m_healthSize - 1f, 0f, 0f);
		}
	}

	private void Update()
	{
		if (this.m_destroyable != null)
		{
			this.m_targetHealthValue = this.m_destroyable.HealthRatio;
			if (this.m_targetHealthValue > 0f)
			{
				// Remaps any living ratio into healthFillMin..1 so a nearly dead unit still shows
				// a sliver. With healthFillMin 0.1, a ratio of 0.5 becomes 0.55, while exactly 0
				// stays 0.
				this.m_targetHealthValue = this.m_targetHealthValue * (1f - this.m_barData.healthFillMin) + this.m_barData.healthFillMin;
			}
		}
		float difference = this.HealthValue - this.m_targetHealthValue;
		// The 0.001 tolerance ends the move once the value is close enough. MoveTowards caps each
		// step at m_speed per second, so at speed 1 a full-to-empty drop takes one second.
		if (Mathf.Abs(difference) > 0.001f)
		{
			float healthValue = this.HealthValue;
			this.HealthValue = Mathf.MoveTowards(this.HealthValue, this.m_targetHealthValue, this.m_speed * Time.deltaTime);
			// Comparing the values before and after this step makes the death tweens fire only on
			// the frame the displayed fill reaches zero, or play reversed on the frame it leaves
			// zero.
			if (!this.m_isCompanion)
			{
				if (healthValue > 0f && this.HealthValue <= 0f)
				{
					this.PlayTweens(this.m_tweenData.onDeadTweens, false);
				}
				else if (healthValue <= 0f && this.HealthValue > 0f)
				{
					this.PlayTweens(this.m_tweenData.onDeadTweens, true);
				}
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

	public void Init(Destroyable a_destroyable, bool a_putNameOnLabel = true)
	{
		// Companion styling and portrait textures are reset first, so a reused bar keeps nothing
		// from its previous unit.
		this.IsCompanion = false;
		if (this.m_portraitIcon != null)
		{
			this.m_portraitIcon.mainTexture = this.m_portraitIconDefaultTexture;
		}
		if (this.m_portraitIconCooldownFill != null)
		{
			this.m_portraitIconCooldownFill.mainTexture = this.m_portraitIconDefaultTexture;
		}
		if (a_destroyable == null)
		{
			this.SetVisible(false);
		}
		else
		{
			AI ai = a_destroyable.GetComponent<AI>();
			AI.HealthBarSize healthBarSize = AI.HealthBarSize.None;
			if (ai != null)
			{
				if (this.m_portraitIcon != null)
				{
					this.m_portraitIcon.mainTexture = ai.PortraitIconTexture;
				}
				if (this.m_portraitIconCooldownFill != null)
				{
					this.m_portraitIconCooldownFill.mainTexture = ai.PortraitIconTexture;
				}
				healthBarSize = ai.HealthBarSizeOverride;
				ai.HealthBar = this;
			}
			int barSize = this.GetBarSize(healthBarSize);
			this.ResizeBar(barSize);
			this.m_destroyable = a_destroyable;
			if (this.m_label != null)
			{
				if (a_putNameOnLabel)
				{
					if (ai != null)
					{
						UIUtils.SetLabelText(this.m_label, ai.Ref.ShowcaseTitle, ai.Ref.StringLibrary, new object[0]);
					}
				}
				else
				{
					this.m_label.text = string.Empty;
				}
			}
			// Snaps to the raw ratio without the healthFillMin remap, so nothing animates from the
			// old unit's value. The next Update then moves the bar to the remapped target.
			this.HealthValue = this.m_destroyable.HealthRatio;
			// Returns the death tweens to their start, so a bar reused after a death does not stay
			// in the dead pose.
			this.ResetTweens(this.m_tweenData.onDeadTweens);
			this.SetVisible(true);
		}
	}

	/// <summary>
	/// None and any unlisted value fall back to the medium size.
	/// </summary>
	private int GetBarSize(AI.HealthBarSize a_sizeOverride)
	{
		switch (a_sizeOverride)
		{
		case AI.HealthBarSize.Small:
			return this.m_barData.sizeSmall;
		case AI.HealthBarSize.Medium:
			return this.m_barData.sizeMedium;
		case AI.HealthBarSize.Large:
			return this.m_barData.sizeLarge;
		}
		return this.m_barData.sizeMedium;
	}

	private void ResizeBar(int a_size)
	{
		// The slices are inset by both fill borders and the overlay by 2. With size 120 and
		// borders (2,2), the slices get width 116 and the overlay 118, while m_healthSize keeps
		// the full 120 used by the HealthValue offsets.
		int a = a_size - Mathf.RoundToInt(this.m_barData.fillBorders.x + this.m_barData.fillBorders.y);
		this.m_barData.healthOverlay.width = a_size - 2;
		this.m_barData.healthSlice.width = a;
		this.m_barData.healthSliceDamage.width = a;
		this.m_barData.healthBGSlice.width = a;
		this.m_healthSize = (float)a_size;
	}

	protected void ResetTweens(UITweener[] a_tweeners)
	{
		if (a_tweeners != null)
		{
			// Calling PlayForward before ResetToBeginning makes the reset go to the forward start.
			// Disabling the tweener then holds it there until PlayTweens runs it.
			foreach (UITweener uitweener in a_tweeners)
			{
				uitweener.PlayForward();
				uitweener.ResetToBeginning();
				uitweener.enabled = false;
			}
		}
	}

	protected void PlayTweens(UITweener[] a_tweeners, bool a_reverse = false)
	{
		if (a_tweeners != null)
		{
			foreach (UITweener uitweener in a_tweeners)
			{
				uitweener.ResetToBeginning();
				if (a_reverse)
				{
					uitweener.PlayReverse();
				}
				else
				{
					uitweener.PlayForward();
				}
			}
		}
	}

	protected void StopTweens(UITweener[] a_tweeners)
	{
		if (a_tweeners != null)
		{
			foreach (UITweener uitweener in a_tweeners)
			{
				uitweener.enabled = false;
			}
		}
	}

	/// <summary>
	/// Revive hides the cooldown fill, swaps the idle loop for the revive loop and plays the show
	/// tweens. StopCompanionRevive undoes these steps, playing the show tweens in reverse.
	/// </summary>
	public void PlayCompanionRevive()
	{
		this.SetCompanionCooldownActive(false);
		this.StopTweens(this.m_tweenData.companionIdleLoop);
		this.PlayTweens(this.m_tweenData.companionReviveShow, false);
		this.PlayTweens(this.m_tweenData.companionReviveLoop, false);
	}

	public void StopCompanionRevive()
	{
		this.SetCompanionCooldownActive(true);
		this.StopTweens(this.m_tweenData.companionReviveLoop);
		this.PlayTweens(this.m_tweenData.companionReviveShow, true);
		this.PlayTweens(this.m_tweenData.companionIdleLoop, false);
	}

	public void PlayCompanionReady()
	{
		this.SetCompanionCooldownActive(false);
		this.StopTweens(this.m_tweenData.companionIdleLoop);
		this.PlayTweens(this.m_tweenData.companionReadyLoop, false);
		this.m_chargedPings.gameObject.SetActive(true);
		this.PlayTweens(this.m_chargedPings.GetComponentsInChildren<UITweener>(), false);
	}

	public void StopCompanionReady()
	{
		this.StopTweens(this.m_tweenData.companionReadyLoop);
		this.PlayTweens(this.m_tweenData.companionIdleLoop, false);
		this.SetCompanionCooldownActive(true);
		this.m_chargedPings.gameObject.SetActive(false);
	}

	public void SetCompanionCooldown(float a_percent)
	{
		if (this.m_portraitIconCooldownFill != null)
		{
			// Maps a 0..1 percent into the fill bounds. With the default bounds (0.1, 0.9), 0
			// gives 0.1, 0.5 gives 0.5 and 1 gives 0.9.
			this.m_portraitIconCooldownFill.fillAmount = a_percent * (this.m_portraitIconFillBounds.y - this.m_portraitIconFillBounds.x) + this.m_portraitIconFillBounds.x;
		}
	}

	private void SetCompanionCooldownActive(bool a_active)
	{
		if (this.m_portraitIconCooldownFill != null)
		{
			this.m_portraitIconCooldownFill.gameObject.SetActive(a_active);
		}
	}

	[Serializable]
	public class TweenData
	{
		public UITweener[] onDeadTweens;

		public UITweener[] companionReviveLoop;

		public UITweener[] companionReadyLoop;

		public UITweener[] companionIdleLoop;

		public UITweener[] companionReviveShow;
	}

	[Serializable]
	public class BarData
	{
		public float healthFillMin;

		public int sizeSmall = 0x50;

		public int sizeMedium = 0x78;

		public int sizeLarge = 0xA0;

		public Vector2 fillBorders = new Vector2(2f, 2f);

		public UISprite healthOverlay;

		public UISprite healthSlice;

		public UISprite healthSliceDamage;

		public UISprite healthBGSlice;
	}
}
