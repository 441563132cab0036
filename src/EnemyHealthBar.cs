/*
 * Drives an enemy health bar display. Init binds a Destroyable and any Protection on it, sizes the
 * bar from the AI's size override and sets the displayed values at once. Update then reads the
 * health ratio each frame, remaps any nonzero ratio so it shows at least a minimum fill, and moves
 * the health slice straight to it. A damage slice trails behind after a hold, and the protection
 * fill eases toward its target. When the shown health crosses zero, the death tweens play forward,
 * and they play in reverse when it comes back.
 */
using UnityEngine;
public class EnemyHealthBar : MonoBehaviour
{
	[System.Serializable]
	public class BarData
	{
		public float healthFillMin;

		public UISprite healthOverlay;

		public UISprite healthSlice;

		public UISprite healthSliceDamage;

		public UISprite healthBGSlice;

		public int sizeSmall = 120;

		public int sizeMedium = 140;

		public int sizeLarge = 160;

		public Vector2 fillBorders = new Vector2(2f, 2f);

		public float protectionFillMin;

		public UISprite protectionFill;
	}

	[System.Serializable]
	public class TweenData
	{
		public UITweener[] onDeadTweens;
	}

	[SerializeField]
	private EnemyHealthBar.BarData m_barData;

	[SerializeField]
	private UISprite m_portraitIconBG;

	[SerializeField]
	private UITexture m_portraitIcon;

	[SerializeField]
	private Texture m_portraitIconDefaultTexture;

	[SerializeField]
	private Transition m_transition;

	[SerializeField]
	private EnemyHealthBar.TweenData m_tweenData;

	private Destroyable m_destroyable;

	private Protection m_protection;

	private float m_healthSize;

	private float m_targetHealthValue;

	private float m_delayedHealthValue;

	private float m_oldTargetHealthValue = -1f;

	private float m_healthChangeTime = -1f;

	private float m_lastHealthValue;

	private float m_healthFillMinRatio;

	private float m_targetProtectionValue;

	private float m_lastProtectionValue;

	private float m_protectionFillMinRatio;

	[SerializeField]
	private float m_speed = 1f;

	private float HealthValue
	{
		get
		{
			return this.m_lastHealthValue;
		}
		set
		{
			this.m_lastHealthValue = value;
			// The slice is shifted left by the empty fraction of the bar width; for example, size
			// 140 and value 0.75 give x = -35.
			this.m_barData.healthSlice.transform.localPosition = new Vector3((1f - this.m_lastHealthValue) * -this.m_healthSize, 0f, 0f);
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
			return this.m_protection != null;
		}
	}

	private void Update()
	{
		if (this.m_destroyable != null)
		{
			this.m_targetHealthValue = this.m_destroyable.HealthRatio;
			if (this.m_targetHealthValue > 0f)
			{
				// Keeps a sliver visible for any living enemy. With healthFillMin 10 and size 140
				// the ratio is about 0.0714, so a HealthRatio of 0.5 becomes about 0.536, while
				// zero stays zero so the bar can empty fully.
				this.m_targetHealthValue = this.m_targetHealthValue * (1f - this.m_healthFillMinRatio) + this.m_healthFillMinRatio;
			}
			// A drop in target starts a 1.25 second hold before the damage slice catches up. A new
			// hold is set only after the previous one has expired, so repeated hits inside the
			// window don't extend it.
			if (this.m_oldTargetHealthValue > this.m_targetHealthValue && Time.time > this.m_healthChangeTime)
			{
				this.m_healthChangeTime = Time.time + 1.25f;
			}
			this.m_oldTargetHealthValue = this.m_targetHealthValue;
		}
		float difference = this.HealthValue - this.m_targetHealthValue;
		if (Mathf.Abs(difference) >= (1f / 1000f))
		{
			float healthValue = this.HealthValue;
			this.HealthValue = this.m_targetHealthValue;
			// Tiny values snap to exactly zero so the death check below sees zero.
			if (this.HealthValue <= 0.001f)
			{
				this.HealthValue = 0f;
			}
			// healthValue holds the value from before this frame's update, so each tween direction
			// fires only on a crossing.
			if (healthValue > 0f && this.HealthValue <= 0f)
			{
				this.PlayTweens(this.m_tweenData.onDeadTweens, false);
			}
			else if (healthValue <= 0f && this.HealthValue > 0f)
			{
				this.PlayTweens(this.m_tweenData.onDeadTweens, true);
			}
		}
		difference = this.HealthValue - this.m_delayedHealthValue;
		// The damage slice waits for the hold to end and then moves at m_speed per second. Its
		// extra -1 shifts it one unit further left than the health slice.
		if (Mathf.Abs(difference) > 0.001f && Time.time > this.m_healthChangeTime)
		{
			this.m_delayedHealthValue = Mathf.MoveTowards(this.m_delayedHealthValue, this.HealthValue, this.m_speed * Time.deltaTime);
			this.m_barData.healthSliceDamage.transform.localPosition = new Vector3((1f - this.m_delayedHealthValue) * -this.m_healthSize - 1f, 0f, 0f);
		}
		if (this.DisplayProtection)
		{
			this.m_targetProtectionValue = 0f;
			// Protection is shown only while health is above zero. m_targetHealthValue is
			// refreshed only while a destroyable is bound.
			if (this.m_targetHealthValue > 0f)
			{
				this.m_targetProtectionValue = this.m_protection.HealthRatio;
			}
			if (this.m_targetProtectionValue > 0f)
			{
				this.m_targetProtectionValue = this.m_targetProtectionValue * (1f - this.m_protectionFillMinRatio) + this.m_protectionFillMinRatio;
			}
			difference = this.ProtectionValue - this.m_targetProtectionValue;
			if (Mathf.Abs(difference) > 0.001f)
			{
				this.ProtectionValue = Mathf.MoveTowards(this.ProtectionValue, this.m_targetProtectionValue, this.m_speed * Time.deltaTime);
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

	public void Init(Destroyable a_destroyable)
	{
		// Clears the previous enemy's protection, because it is reassigned only when the new
		// target has one.
		this.m_protection = null;
		// Resets the hold so the new target's damage slice is not delayed by the old timer.
		this.m_healthChangeTime = -1f;
		if (this.m_portraitIcon != null)
		{
			this.m_portraitIcon.mainTexture = this.m_portraitIconDefaultTexture;
		}
		if (a_destroyable == null)
		{
			// A null target hides the bar and returns before any sizing or value setup.
			this.SetVisible(false);
			return;
		}
		AI ai = a_destroyable.GetComponent<AI>();
		AI.HealthBarSize a_sizeOverride = AI.HealthBarSize.None;
		if (ai != null)
		{
			if (this.m_portraitIcon != null)
			{
				this.m_portraitIcon.mainTexture = ai.PortraitIconTexture;
			}
			a_sizeOverride = ai.HealthBarSizeOverride;
		}
		Protection protection = a_destroyable.GetComponent<Protection>();
		if (protection != null)
		{
			this.m_protection = protection;
		}
		int a_size = this.GetBarSize(a_sizeOverride);
		this.ResizeBar(a_size);
		this.m_destroyable = a_destroyable;
		// The value is set directly so binding a target doesn't animate the health slice.
		this.HealthValue = this.m_destroyable.HealthRatio;
		if (this.DisplayProtection)
		{
			this.m_targetProtectionValue = this.m_protection.HealthRatio;
			this.ProtectionValue = this.m_targetProtectionValue;
		}
		else
		{
			this.ProtectionValue = 0f;
		}
		// Puts the death tweens back at their start and disables them, so a newly bound living
		// target doesn't show the death state.
		this.ResetTweens(this.m_tweenData.onDeadTweens);
		this.SetVisible(true);
	}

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
		default:
			// None and any unlisted value fall back to the medium size.
			return this.m_barData.sizeMedium;
		}
	}

	private void ResizeBar(int a_size)
	{
		// Borders are subtracted from the fill sprites only; size 140 with borders (2,2) gives a
		// fill of 136. The min-fill ratios below are taken against the full size.
		int fillSize = a_size - Mathf.RoundToInt(this.m_barData.fillBorders.x + this.m_barData.fillBorders.y);
		this.m_barData.healthOverlay.width = a_size;
		this.m_barData.healthSlice.width = fillSize;
		this.m_barData.healthSliceDamage.width = fillSize;
		this.m_barData.healthBGSlice.width = fillSize;
		this.m_healthSize = (float)a_size;
		this.m_healthFillMinRatio = this.m_barData.healthFillMin / this.m_healthSize;
		this.m_protectionFillMinRatio = this.m_barData.protectionFillMin / this.m_healthSize;
	}

	protected void ResetTweens(UITweener[] a_tweeners)
	{
		if (a_tweeners != null)
		{
			UITweener[] tweeners = a_tweeners;
			foreach (UITweener tweener in tweeners)
			{
				// Sets the direction to forward so the reset that follows returns the tween to its
				// forward start.
				tweener.PlayForward();
				tweener.ResetToBeginning();
				tweener.enabled = false;
			}
		}
	}

	protected void PlayTweens(UITweener[] a_tweeners, bool a_reverse = false)
	{
		if (a_tweeners != null)
		{
			UITweener[] tweeners = a_tweeners;
			foreach (UITweener tweener in tweeners)
			{
				// Each play restarts from the beginning rather than continuing from a partial
				// state.
				tweener.ResetToBeginning();
				if (a_reverse)
				{
					tweener.PlayReverse();
				}
				else
				{
					tweener.PlayForward();
				}
			}
		}
	}

	protected void StopTweens(UITweener[] a_tweeners)
	{
		if (a_tweeners != null)
		{
			UITweener[] tweeners = a_tweeners;
			foreach (UITweener tweener in tweeners)
			{
				// Only disables the tweens, leaving them at their current state.
				tweener.enabled = false;
			}
		}
	}
}
